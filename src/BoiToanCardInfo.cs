/*
 * Turns a numeric card id into a value and suit, and gives card views a base with slots for that
 * data and its images.
 */
using UnityEngine;
using System;

public class BaseCardInfo
{
    public int Id { get; set; }
    public int Value { get; set; }
    internal CardType Type { get; set; }
    /// <summary>
    /// The value is id % 13 + 1, except that 1 becomes 14, and the suit is id / 13. Example: id 13
    /// gives value 14 and type 1; id 25 gives value 13 and type 1.
    /// </summary>
    public static BaseCardInfo Get(int _id)
    {
        BaseCardInfo _cardInfo = new BaseCardInfo();
        int _value = (_id % 13) + 1;
        if (_value == 1)
            _value = 14;

        _cardInfo.Id = _id;
        _cardInfo.Value = _value;
        _cardInfo.Type = (CardType)(_id / 13);

        return _cardInfo;
    }
}
public class BaseCardItem : MonoBehaviour
{

    [HideInInspector]
    public BaseCardInfo card;
    [HideInInspector]
    public int indexCard;
    [HideInInspector]
    public UnityEngine.UI.Image Value;
    [HideInInspector]
    public UnityEngine.UI.Image SmallSuite;
    [HideInInspector]
    public UnityEngine.UI.Image BigSuite;
}
