/*
 * Delegate types for callbacks that take no argument or combinations of int, string, bool and
 * Sprite. Any method with a matching signature can be passed where one is expected.
 */
using UnityEngine;

namespace BaseCallBack
{
    public delegate void onCallBack();

    public delegate void onCallBackInt(int i);

    public delegate void onCallBackString(string s);

    public delegate void onCallBackBool(bool _enable);

    public delegate void onCallBackStringString(string s1, string s2);

    public delegate void onCallBackSprite(Sprite _spr);

    public delegate void onCallBackIntSprite(int i, Sprite spr);

    /// <summary>
    /// A caller may invoke this with only the int, in which case s is passed as an empty string.
    /// </summary>
    public delegate void onCallBackIntString(int i, string s = "");

    public delegate void onCallBackStringInt(string s, int i);

    public delegate void onCallBackStringSprite(string _url, Sprite _spr);

}
