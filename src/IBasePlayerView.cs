/*
 * Player view contract: show a user's info, hide it, update gold.
 */
using UnityEngine;

public interface IBasePlayerView
{
      void ShowPlayer(BaseUserInfo userInfo);
      void HidePlayer();
      void UpdateChip(long _gold);
}
