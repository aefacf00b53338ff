/*
 * Base cell component whose virtual index setup, upgrade check and cell count default to doing
 * nothing, false and zero.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    protected int _Int_Index;

    public virtual void InitWithIndex(int index)
    {
    }
    public virtual bool GetIsCanUpgrade()
    {
        return false;
    }

    public virtual int GetTotalCellNum()
    {
        return 0;
    }
}
