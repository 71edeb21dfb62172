/*
 * Holds the inspector-assigned sprites and action labels for the card game and serves them through
 * a static instance that Init sets. XTPlayerView reads action labels and hand-value sprites
 * through it, so Init must run before those calls or instance is null.
 */
using Common.Constant;

using System.Collections.Generic;

using UnityEngine;

namespace HelperXT
{
    public class XTDataHelper : MonoBehaviour
    {
        public static XTDataHelper instance;
        [SerializeField]
        private List<Sprite> lstValueRow;
        [SerializeField]
        private List<Sprite> lstNumber;
        [SerializeField]
        private Sprite sprCall;
        [SerializeField]
        private Sprite sprCheck;
        [SerializeField]
        private Sprite sprFold;
        [SerializeField]
        private Sprite sprRaise;
        [SerializeField]
        private Sprite sprRaiseAll;
        [SerializeField]
        private Sprite sprRaiseMulti2;
        [SerializeField]
        private Sprite sprRaisePart4;
        [SerializeField]
        private Sprite sprRaisePart2;

        public void Init()
        {
            instance = this;
        }
        public Sprite GetSprRow(XTType _type)
        {
            // Indexes by the enum's integer value, so lstValueRow must hold one sprite per XTType
            // in declaration order, or an out-of-range index throws.
            return lstValueRow[(int)_type];
        }
        public Sprite GetSprNumber(int _number)
        {
            // Direct index into lstNumber; a number outside the list's range throws.
            return lstNumber[_number];
        }
        public Sprite GetSprRaise(ConstXT.XTAction _action)
        {
            // Each listed action maps to its own inspector sprite, and any other value returns
            // null.
            switch (_action)
            {
                case ConstXT.XTAction.Call: return sprCall;
                case ConstXT.XTAction.Check: return sprCheck;
                case ConstXT.XTAction.Fold: return sprFold;
                case ConstXT.XTAction.Raise: return sprRaise;
                case ConstXT.XTAction.RaiseAll: return sprRaiseAll;
                case ConstXT.XTAction.RaiseMulti2: return sprRaiseMulti2;
                case ConstXT.XTAction.RaisePart4: return sprRaisePart4;
                case ConstXT.XTAction.RaisePart2: return sprRaisePart2;
                default: return null;
            }
        }
        public string GetTextAction(ConstXT.XTAction _action)
        {
            // Returns the label text that XTPlayerView.ShowAction writes into its action text;
            // unlisted actions return null.
            switch (_action)
            {
                case ConstXT.XTAction.Call: return "Theo";
                case ConstXT.XTAction.Check: return "Nhường tố";
                case ConstXT.XTAction.Fold: return "Úp bỏ";
                case ConstXT.XTAction.Raise: return "Tố";
                case ConstXT.XTAction.RaiseAll: return "Tố tất cả";
                case ConstXT.XTAction.RaiseMulti2: return "Tố x2";
                case ConstXT.XTAction.RaisePart4: return "Tố 1/4";
                case ConstXT.XTAction.RaisePart2: return "Tố 1/2";
                default: return null;
            }
        }
    }
}
