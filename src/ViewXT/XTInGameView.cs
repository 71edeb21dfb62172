/*
 * Wires the table's buttons to the controller and shows or hides the table's labels and buttons
 * when the controller asks. Init must run before any other call: it stores the controller,
 * subscribes the buttons and starts with the action bar, the table state and the pot hidden. The
 * raise options have no open flag of their own. Whether btnRaiseMulti2 is active stands for it,
 * and isPart4 keeps whether the 1/4 option may appear, so that choice lasts through closing and
 * reopening. Only the raise-up toggle is handled here; every other button goes straight to the
 * controller.
 */
using ControllerXT;

using UnityEngine;
using UnityEngine.UI;

namespace ViewXT
{
    /// <summary>
    /// The table's texts and buttons: table number and bet level, the table state, the pot, the
    /// host's start button, and the action bar with its raise options (x2, 1/4, 1/2, all-in),
    /// which the raise-up button opens and HideRaiseParent closes.
    /// </summary>
    public class XTInGameView : MonoBehaviour
    {
        [SerializeField]
        private Text txtRoomId;
        [SerializeField]
        private Text txtBetMoney;
        [SerializeField]
        private Text txtTableState;
        [SerializeField]
        private Text txtBetTotal;
        [SerializeField]
        private Text txtBetCurrent;

        [SerializeField]
        private Button btnStartGame;
        [SerializeField]
        private Button btnExit;
        [SerializeField]
        private Button btnInvite;
        [SerializeField]
        private Button btnChat;

        [SerializeField]
        private Button btnFold;
        [SerializeField]
        private Button btnCheck;
        [SerializeField]
        private Button btnCall;
        [SerializeField]
        private Button btnRaise;
        [SerializeField]
        private Button btnRaiseUp;

        [SerializeField]
        private Button btnRaiseMulti2;
        [SerializeField]
        private Button btnRaisePart4;
        [SerializeField]
        private Button btnRaisePart2;
        [SerializeField]
        private Button btnRaiseAll;

        XTInGameController controller;
        /// <summary>
        /// Whether the 1/4 option is allowed, kept even while the options are closed so that the
        /// next opening can use it.
        /// </summary>
        bool isPart4;

        public void Init(XTInGameController _controller)
        {
            controller = _controller;
            // Each Init adds the listeners again, so a second Init would make each tap reach the
            // controller twice.
            btnStartGame.onClick.AddListener(controller.RqStartGame);
            btnExit.onClick.AddListener(controller.ExitOnClick);
            btnInvite.onClick.AddListener(controller.BtnInviteOnClick);
            btnChat.onClick.AddListener(controller.BtnChatOnClick);
            btnFold.onClick.AddListener(controller.FoldOnClick);
            btnCheck.onClick.AddListener(controller.CheckOnClick);
            btnCall.onClick.AddListener(controller.CallOnClick);
            btnRaise.onClick.AddListener(controller.RaiseOnClick);
            btnRaiseUp.onClick.AddListener(RaiseUpOnClick);
            btnRaiseMulti2.onClick.AddListener(controller.RaiseMulti2OnClick);
            btnRaisePart4.onClick.AddListener(controller.RaisePart4OnClick);
            btnRaisePart2.onClick.AddListener(controller.RaisePart2OnClick);
            btnRaiseAll.onClick.AddListener(controller.RaiseAllOnClick);
            // This also closes the raise options through HideRaiseParent.
            SetEnableBtnActions(false);
            HideTableState();
            HideBetGameCurrent();
        }

        public void ShowTableInfo(int _roomId, int _hostId, long _betMoney)
        {
            txtRoomId.text = "Bàn số: " + _roomId;
            txtBetMoney.text = "Mức cược: " + Utilities.GetStringMoneyByLong(_betMoney, false);
        }

        public void SetEnableBtnStartGame(bool _enable)
        {
            btnStartGame.gameObject.SetActive(_enable);
        }

        public void ShowTableState(string _msg)
        {
            txtTableState.text = _msg;
            txtTableState.gameObject.SetActive(true);
        }

        public void HideTableState()
        {
            txtTableState.gameObject.SetActive(false);
        }

        public void ShowBetGameCurrent(long _betTotal, long _betCurrent)
        {
            txtBetTotal.text = Utilities.GetStringMoneyByLong(_betTotal, false);
            txtBetCurrent.text = Utilities.GetStringMoneyByLong(_betCurrent, false);
            txtBetTotal.gameObject.SetActive(true);
            txtBetCurrent.gameObject.SetActive(true);
        }

        public void HideBetGameCurrent()
        {
            txtBetTotal.gameObject.SetActive(false);
            txtBetCurrent.gameObject.SetActive(false);
        }

        /// <summary>The whole action bar; each button's own state comes after with SetActiveBtn*.</summary>
        public void SetEnableBtnActions(bool _enable)
        {
            // The raise options are not in this array; they open only from the raise-up toggle.
            foreach (Button btn in new Button[] { btnFold, btnCheck, btnCall, btnRaise, btnRaiseUp })
            {
                btn.gameObject.SetActive(_enable);
            }
            // Showing or hiding the bar leaves the raise options closed in both cases.
            HideRaiseParent();
        }

        public void SetActiveBtnCall(bool _active, bool _interactable)
        {
            SetActiveBtn(btnCall, _active, _interactable);
        }

        public void SetActiveBtnCheck(bool _active, bool _interactable)
        {
            SetActiveBtn(btnCheck, _active, _interactable);
        }

        public void SetActiveBtnRaise(bool _active, bool _interactable)
        {
            SetActiveBtn(btnRaise, _active, _interactable);
        }

        /// <summary>Whether the 1/4 raise is among the raise options.</summary>
        public void SetActiveBtnPart4(bool _active)
        {
            isPart4 = _active;
            // The open options are judged by whether x2 is showing. When the options are closed,
            // only isPart4 changes, and the next opening reads it. For example,
            // SetActiveBtnPart4(true) while closed shows nothing, and the next raise-up tap then
            // opens x2, 1/4, 1/2 and all-in.
            if (btnRaiseMulti2.gameObject.activeSelf)
            {
                btnRaisePart4.gameObject.SetActive(_active);
            }
        }

        /// <summary>The raise options stay open to the player until they have raised once this round.</summary>
        public void SetActiveRaiseUp(bool _active)
        {
            btnRaiseUp.gameObject.SetActive(_active);
            if (!_active)
            {
                // Hiding the toggle also closes its options, so no option stays on screen without
                // the button that closes it.
                HideRaiseParent();
            }
        }

        public void HideRaiseParent()
        {
            SetEnableRaiseParent(false);
        }

        void RaiseUpOnClick()
        {
            SoundManager.PlaySound("Sounds/Common/Click");
            // A tap closes the options if x2 is showing and opens them otherwise.
            SetEnableRaiseParent(!btnRaiseMulti2.gameObject.activeSelf);
        }

        void SetEnableRaiseParent(bool _enable)
        {
            btnRaiseMulti2.gameObject.SetActive(_enable);
            // The 1/4 option appears only when the options open and isPart4 allows it.
            btnRaisePart4.gameObject.SetActive(_enable && isPart4);
            btnRaisePart2.gameObject.SetActive(_enable);
            btnRaiseAll.gameObject.SetActive(_enable);
        }

        static void SetActiveBtn(Button _btn, bool _active, bool _interactable)
        {
            _btn.gameObject.SetActive(_active);
            // interactable is set even on a hidden button. SetEnableBtnActions changes only
            // visibility, so the state set here holds once the bar shows the button.
            _btn.interactable = _interactable;
        }
    }
}
