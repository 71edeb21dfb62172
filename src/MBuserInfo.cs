/*
 * Adds a settable integer StateSort to the base user info.
 */
using UnityEngine;

public class MBUserInfo : BaseUserInfo {
    public int StateSort { get; set; }
}
