/*
 * Wraps a SmartFoxServer object so a packet can be built with one overloaded Put per value type
 * and read back without checking each key first.
 */
using System;
using Sfs2X.Entities.Data;

/// <summary>
/// One extension message to or from the game server: its command and its parameters. A getter for a key
/// the message lacks gives the type's default.
/// </summary>
public class GamePacket
{
    public string cmd;
    public ISFSObject param;

    public GamePacket(string _cmd) : this(_cmd, new SFSObject()) { }

    public GamePacket(string _cmd, ISFSObject _param)
    {
        cmd = _cmd;
        // A null parameter object becomes an empty one, so Put and the getters never act on null.
        param = _param ?? new SFSObject();
    }

    public void Put(string key, int value) { param.PutInt(key, value); }
    public void Put(string key, long value) { param.PutLong(key, value); }
    public void Put(string key, string value) { param.PutUtfString(key, value); }
    public void Put(string key, bool value) { param.PutBool(key, value); }
    public void Put(string key, int[] value) { param.PutIntArray(key, value); }
    /// <summary>
    /// An enum goes in as its int value, so GameID.TLMN is stored as 5 and the receiver reads it
    /// with GetInt.
    /// </summary>
    public void Put(string key, Enum value) { param.PutInt(key, Convert.ToInt32(value)); }

    public bool ContainKey(string key) { return param.ContainsKey(key); }

    /// <summary>
    /// A missing key and a real 0 give the same result here; ContainKey tells them apart.
    /// </summary>
    public int GetInt(string key) { return ContainKey(key) ? param.GetInt(key) : 0; }
    public long GetLong(string key) { return ContainKey(key) ? param.GetLong(key) : 0; }
    public string GetString(string key) { return ContainKey(key) ? param.GetUtfString(key) : null; }
    public bool GetBool(string key) { return ContainKey(key) && param.GetBool(key); }
    public int[] GetIntArray(string key) { return ContainKey(key) ? param.GetIntArray(key) : null; }
    public ISFSObject GetSFSObject(string key) { return ContainKey(key) ? param.GetSFSObject(key) : null; }
    public ISFSArray GetSFSArray(string key) { return ContainKey(key) ? param.GetSFSArray(key) : null; }

    /// <summary>
    /// Gives the command followed by the parameters as JSON, for logs.
    /// </summary>
    public override string ToString() { return cmd + " " + param.ToJson(); }
}
