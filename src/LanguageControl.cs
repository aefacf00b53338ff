using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts in the current language (0 English, 1 Korean, from the system language) read from the
/// language table: one line per key, "KEY<TAB>English<TAB>Korean".
/// </summary>
public class LanguageControl : MonoBehaviour
{
    public TextAsset _TextAsset_Language;
    public Font[] _Arr_Font;

    private int _Int_LanguageIndex = 0;
    private Dictionary<string, string[]> _Dic_Text;

    void Awake()
    {
        _Int_LanguageIndex = Application.systemLanguage == SystemLanguage.Korean ? 1 : 0;
    }

    public int GetLanguageIndex()
    {
        return _Int_LanguageIndex;
    }

    /// <summary>
    /// Returns the key itself when the table has no text for it.
    /// </summary>
    public string getCurrentLanguageText(string key)
    {
        if (_Dic_Text == null)
        {
            LoadTable();
        }
        string[] texts;
        if (_Dic_Text.TryGetValue(key, out texts))
        {
            // A missing Korean text falls back to English.
            if (_Int_LanguageIndex < texts.Length && texts[_Int_LanguageIndex].Length > 0)
            {
                return texts[_Int_LanguageIndex];
            }
            return texts[0];
        }
        return key;
    }

    /// <summary>
    /// "REQUIRE" holds the sentence, with {0} for the item's name.
    /// </summary>
    public string GetCurrentLanguageItemRequireText(int itemIndex)
    {
        return string.Format(getCurrentLanguageText("REQUIRE"), getCurrentLanguageText("ITEM_" + itemIndex));
    }

    /// <summary>
    /// Gives the text the current language's font; the size class n is not used.
    /// </summary>
    public void SetLanguageToTextComp(Text text, int n)
    {
        text.font = _Arr_Font[_Int_LanguageIndex];
    }

    void LoadTable()
    {
        // Read on first use, once the scene has set the table.
        _Dic_Text = new Dictionary<string, string[]>();
        string[] lines = _TextAsset_Language.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            int tab = line.IndexOf('\t');
            if (tab <= 0)
            {
                continue;
            }
            string[] cols = line.Split('\t');
            string[] texts = new string[cols.Length - 1];
            for (int j = 1; j < cols.Length; j++)
            {
                // "\n" written in the table is a line break.
                texts[j - 1] = cols[j].Replace("\\n", "\n");
            }
            _Dic_Text[cols[0]] = texts;
        }
    }
}
