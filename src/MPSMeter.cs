using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Money per second: the money gained over the last _Float_Window seconds, divided by the window.
/// </summary>
public class MPSMeter : MonoBehaviour
{
    public Text _Text_MPS;
    public float _Float_Window = 10f;

    private Queue<float> _Queue_Time = new Queue<float>();
    private Queue<double> _Queue_Money = new Queue<double>();
    private double _Double_Sum;

    public void Init()
    {
        _Queue_Time.Clear();
        _Queue_Money.Clear();
        _Double_Sum = 0;
        Show();
    }

    public void AddMPSInfo(double value)
    {
        _Queue_Time.Enqueue(Time.time);
        _Queue_Money.Enqueue(value);
        _Double_Sum += value;
    }

    void Update()
    {
        while (_Queue_Time.Count > 0 && Time.time - _Queue_Time.Peek() > _Float_Window)
        {
            _Queue_Time.Dequeue();
            _Double_Sum -= _Queue_Money.Dequeue();
        }
        if (_Queue_Time.Count == 0)
        {
            // Clears rounding left by the subtractions.
            _Double_Sum = 0;
        }
        Show();
    }

    void Show()
    {
        _Text_MPS.text = Util.GetMoenyString(_Double_Sum / _Float_Window) + "/s";
    }
}
