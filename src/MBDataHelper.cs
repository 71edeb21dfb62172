/*
 * Serves sprites from three inspector-assigned lists, indexed by an enum's integer value or a
 * plain number. Init must run before the static instance is read, since Init sets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MBDataHelper : MonoBehaviour
{
    public static MBDataHelper instance = null;

    [SerializeField] private List<Sprite> lstWin = null;

    [SerializeField] private List<Sprite> lstValueRow = null;

    [SerializeField] private List<Sprite> lstNumber = null;

    public void Init()
    {
        instance = this;
    }

    public Sprite GetSprRow(MBType _type)
    {
        return lstValueRow[(int)_type];
    }

    public Sprite GetSprWin(MBTypeImmediate _type)
    {
        return lstWin[((int)_type)];
    }

    public Sprite GetSprNumber(int _number)
    {
        return lstNumber[_number];
    }
}
