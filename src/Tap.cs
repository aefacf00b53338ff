using UnityEngine;

/// <summary>
/// One tab's list of cells. The first cell says how many there should be; missing ones are
/// cloned from it.
/// </summary>
public class Tap : MonoBehaviour
{
    public Cell[] _Arr_Cell;
    public ItemSection _ItemSection;

    public void InitCell()
    {
        int total = _Arr_Cell[0].GetTotalCellNum();
        // Grows to the count, never shrinks.
        if (_Arr_Cell.Length < total)
        {
            Cell[] arr_Cell = new Cell[total];
            for (int i = 0; i < total; i++)
            {
                if (i < _Arr_Cell.Length)
                {
                    arr_Cell[i] = _Arr_Cell[i];
                }
                else
                {
                    GameObject clone = Instantiate(_Arr_Cell[0].gameObject);
                    clone.transform.SetParent(_Arr_Cell[0].transform.parent);
                    arr_Cell[i] = clone.GetComponent<Cell>();
                }
            }
            _Arr_Cell = arr_Cell;
        }

        for (int i = 0; i < _Arr_Cell.Length; i++)
        {
            _Arr_Cell[i].InitWithIndex(i);
        }

        if (_ItemSection != null)
        {
            _ItemSection.Init_MoonSection();
        }
    }
}
