using System.Collections.Generic;
using UnityEngine;

/// <summary>The lobby's art: the game's title sprite, indexed by game id.</summary>
public class LobbyDataHelper : MonoBehaviour
{
    [SerializeField] private List<Sprite> lstNameGame = null;

    public Sprite GetSpriteNameGame(GAMEID _gid)
    {
        return lstNameGame[(int)_gid];
    }
}
