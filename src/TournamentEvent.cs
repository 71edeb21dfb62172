using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament on Home: asks the server which game's tournament is on ("get_event_status", its "status" is a
/// TournamentStatus, kept in MyInfo.tournamentStatus), and shows the event lists, the event's waiting room and its
/// leaderboard that the server sends.
/// </summary>
public class TournamentEvent : MonoBehaviour
{
    [SerializeField]
    private Text txtStatus;
    [SerializeField]
    private GameObject panelEvent;
    [SerializeField]
    private Text txtEvent1;
    [SerializeField]
    private Text txtEvent2;
    [SerializeField]
    private Button btnCloseEvent;
    [SerializeField]
    private GameObject panelWaitingRoom;
    [SerializeField]
    private Text txtWaitingRoom;
    [SerializeField]
    private Button btnExitWaitingRoom;
    [SerializeField]
    private GameObject panelLeaderBoard;
    [SerializeField]
    private Text txtLeaderBoard;
    [SerializeField]
    private Button btnCloseLeaderBoard;

    public void initTournament()
    {
        btnCloseEvent.onClick.AddListener(() => panelEvent.SetActive(false));
        btnCloseLeaderBoard.onClick.AddListener(() => panelLeaderBoard.SetActive(false));
        btnExitWaitingRoom.onClick.AddListener(ExitWaitingRoomOnClick);
        SFS.Instance.SendZoneRequest(new GamePacket("get_event_status"));
    }

    public void responseEventStatus(GamePacket _param)
    {
        MyInfo.tournamentStatus = (TournamentStatus)_param.GetInt("status");
        txtStatus.text = _param.param.ToJson();
    }

    public void showEvent(List<int> _event1, List<int> _event2)
    {
        txtEvent1.text = string.Join(", ", _event1);
        txtEvent2.text = string.Join(", ", _event2);
        panelEvent.SetActive(true);
    }

    public void showEventWaitingRoom(GamePacket _param)
    {
        txtWaitingRoom.text = _param.param.ToJson();
        panelWaitingRoom.SetActive(true);
    }

    public void onLeaderBoardResponse(GamePacket _param)
    {
        txtLeaderBoard.text = _param.param.ToJson();
        panelLeaderBoard.SetActive(true);
    }

    public void closeEventWaitingRoom()
    {
        panelWaitingRoom.SetActive(false);
    }

    /// <summary>Leaves the waiting room; the server's "110" closes it.</summary>
    private void ExitWaitingRoomOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        SFS.Instance.SendRoomRequest(new GamePacket("110"));
    }
}
