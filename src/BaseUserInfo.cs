/*
 * Plain data holder for one user: server and account ids, name, chips, VIP points, level and
 * avatar, plus join and ready flags and the seat position on the client.
 */
using UnityEngine;

public class BaseUserInfo
{

    protected int idSFS;
    protected string idUser;
    protected string name;
    protected long chip;
    protected int vipPoint;
    /// <summary>
    /// Unlike the other fields, level is private, so subclasses can reach it only through the Level
    /// property.
    /// </summary>
    private int level;
    protected string avatar;
    public int IdSFS
    {
        get { return idSFS; }
        set { idSFS = value; }
    }
    public string IdUser
    {
        get { return idUser; }
        set { idUser = value; }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public long Chip
    {
        get { return chip; }
        set { chip = value; }
    }

    public int VipPoint
    {
        get { return vipPoint; }
        set { vipPoint = value; }
    }
    public string Avatar
    {
        get { return avatar; }
        set { avatar = value; }
    }
    public bool IsJoined
    {
        get;
        set;
    }
    public bool IsReady
    {
        get;
        set;
    }
    public int ClientPos
    {
        get;
        set;
    }
    public int Level
    {
        get { return level; }
        set { level = value;}
    }
}
