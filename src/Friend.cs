/*
 * Declares a friend slot's scene references, tuning values and runtime state shared by this
 * partial class's handler methods.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Friend : MonoBehaviour {
    public int _Int_IncomeTextFrame;
    public GameManager _GameManager;
    public Transform _Tr_Friend;
    public SpriteRenderer _SpriteRenderer;
    public GameObject _Gobj_Fever;
    public Text _Text_Income;
    public RectTransform _Rtr_Income;
    public float _Float_IncomeTextSpeed;
    public Animator _Animator;
    public float _FloatOrigin_X;

    private int _Int_Level;
    /// <summary>
    /// Starts at -1 so the first InitWithInfo accepts any class of -1 or more.
    /// </summary>
    private int _Int_Class = -1;

    private double _Double_MPS;
    private double _Double_Income;

    private Vector3 _Vector3_IncomeTextOriginPos;
    private FriendInfo _Info;

    private bool _IstAnimating;

    void Awake() {
        // Saved start position that InitWithInfo restores on reset.
        _Vector3_IncomeTextOriginPos = _Rtr_Income.position;
    }
}
