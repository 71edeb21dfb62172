using System.Collections;
using System.Collections.Generic;

using ControllerXT;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace ViewXT
{
    /// <summary>
    /// The cards on the table: five slots a seat (slot idx of seat pos is imgCards[pos * 5 + idx]),
    /// shown face up by BaseCardInfo id or as a back, lit or dimmed; a slot shows once a card is
    /// dealt to it and while its seat's hand row is on. Also the flying deal cards, the two pick
    /// cards in their panel (a tap picks the one to show) and the slider dragged to turn the own last card.
    /// </summary>
    public class XTCardView : MonoBehaviour
    {
        const int CARDS = 5;
        const float TIME_DEAL = 0.2f;

        [SerializeField]
        private List<Sprite> lstCards;
        [SerializeField]
        private Sprite sprBack;
        [SerializeField]
        private Image[] imgCards;
        [SerializeField]
        private GameObject[] cardDeals;
        [SerializeField]
        private GameObject panelPickCard;
        [SerializeField]
        private Image[] imgPickCards;
        [SerializeField]
        private Button[] btnPickCards;
        [SerializeField]
        private Slider sliderOpenCard;

        XTInGameController controller;
        int[] cardIds = new int[5 * CARDS];
        bool[] backCards = new bool[5 * CARDS];
        bool[] handCardsOn = new bool[5];
        int[] dealtCount = new int[5];
        int dragPos, dragIdx;

        public void Init(XTInGameController _controller)
        {
            controller = _controller;
            for (int i = 0; i < btnPickCards.Length; i++)
            {
                int index = i;
                btnPickCards[i].onClick.AddListener(() => PickCardOnClick(index));
            }
            sliderOpenCard.onValueChanged.AddListener(OpenCardOnDrag);
            sliderOpenCard.gameObject.SetActive(false);
            SetEnableCardDeal(false);
        }

        /// <summary>Two cards to each seat, one seat after another, then done.</summary>
        public IEnumerator DealCard(int[] _poss, BaseCallBack.onCallBack _onComplete)
        {
            foreach (int pos in _poss)
            {
                dealtCount[pos] = 0;
                SetEnableHandCards(pos, true);
            }
            for (int idx = 0; idx < 2; idx++)
            {
                foreach (int pos in _poss)
                {
                    yield return FlyCard(pos, idx);
                }
            }
            _onComplete();
        }

        /// <summary>The card in slot _cardCount - 1 to each seat, then done.</summary>
        public IEnumerator DealACard(int[] _poss, int _cardCount, BaseCallBack.onCallBack _onComplete)
        {
            foreach (int pos in _poss)
            {
                SetEnableHandCards(pos, true);
                yield return FlyCard(pos, _cardCount - 1);
            }
            _onComplete();
        }

        /// <summary>A card flies face down from the table's middle to the slot, and lands there.</summary>
        IEnumerator FlyCard(int _pos, int _idx)
        {
            Transform card = cardDeals[_pos].transform;
            card.position = transform.position;
            card.gameObject.SetActive(true);
            card.DOMove(imgCards[_pos * CARDS + _idx].transform.position, TIME_DEAL);
            yield return new WaitForSeconds(TIME_DEAL);
            dealtCount[_pos] = _idx + 1;
            SetEnableBackCard(_pos, _idx, true);
            SetEnableHandCards(_pos, handCardsOn[_pos]);
        }

        public void SetEnableCardDeal(bool _enable)
        {
            for (int pos = 0; pos < cardDeals.Length; pos++)
            {
                SetEnableCardDeal(pos, _enable);
            }
        }

        public void SetEnableCardDeal(int _pos, bool _enable)
        {
            cardDeals[_pos].SetActive(_enable);
        }

        public void SetEnableHandCards(int _pos, bool _enable)
        {
            handCardsOn[_pos] = _enable;
            for (int idx = 0; idx < CARDS; idx++)
            {
                imgCards[_pos * CARDS + idx].gameObject.SetActive(_enable && idx < dealtCount[_pos]);
            }
        }

        public void ShowHandCardPlayer(int _pos, int _idx, int _cardId)
        {
            cardIds[_pos * CARDS + _idx] = _cardId;
            ShowCard(_pos * CARDS + _idx);
        }

        public void ShowHandCardsPlayer(int[] _cardIds, int _pos)
        {
            for (int idx = 0; idx < CARDS; idx++)
            {
                ShowHandCardPlayer(_pos, idx, _cardIds[idx]);
            }
        }

        public void SetEnableBackCard(int _pos, int _idx, bool _enable)
        {
            backCards[_pos * CARDS + _idx] = _enable;
            ShowCard(_pos * CARDS + _idx);
            if (!_enable && _pos == dragPos && _idx == dragIdx)
            {
                sliderOpenCard.gameObject.SetActive(false);
            }
        }

        public void SetEnableBackCard(int _pos, bool _enable)
        {
            for (int idx = 0; idx < CARDS; idx++)
            {
                SetEnableBackCard(_pos, idx, _enable);
            }
        }

        void ShowCard(int _slot)
        {
            imgCards[_slot].sprite = backCards[_slot] ? sprBack : lstCards[cardIds[_slot]];
        }

        /// <summary>Lit cards look normal, the others are dimmed.</summary>
        public void ShowDarkLightCard(int _pos, int _idx, bool _lit)
        {
            imgCards[_pos * CARDS + _idx].color = _lit ? Color.white : Color.gray;
        }

        public void ShowDarkLightCard(int _pos, bool[] _lits)
        {
            for (int idx = 0; idx < CARDS; idx++)
            {
                ShowDarkLightCard(_pos, idx, _lits[idx]);
            }
        }

        public void SetEnablePickCard(bool _enable)
        {
            panelPickCard.SetActive(_enable);
        }

        public void ShowPickCards(int[] _handCards)
        {
            for (int i = 0; i < imgPickCards.Length; i++)
            {
                imgPickCards[i].sprite = lstCards[_handCards[i]];
            }
        }

        /// <summary>The picked card is shown to the others; the own hand row takes the pick panel's place.</summary>
        void PickCardOnClick(int _index)
        {
            SoundManager.PlaySound("Sounds/Common/Click");
            controller.PickCard(_index);
            controller.ShowValueHandCards(0, _index);
        }

        /// <summary>Offers (or takes away) the slider that turns the face-down card at that slot.</summary>
        public void handleDragOpenCard(int _pos, int _idx, bool _enable)
        {
            dragPos = _pos;
            dragIdx = _idx;
            sliderOpenCard.value = sliderOpenCard.minValue;
            sliderOpenCard.gameObject.SetActive(_enable);
        }

        void OpenCardOnDrag(float _value)
        {
            if (_value >= sliderOpenCard.maxValue)
            {
                SetEnableBackCard(dragPos, dragIdx, false);
            }
        }
    }
}
