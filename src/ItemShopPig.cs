/*
 * One purchase row for hammer turns, offering in-app payment and, optionally, card payment. Init
 * fills the row, and each button forwards to its shop handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopPig : MonoBehaviour
{
		public string CardPrice = string.Empty;
		public string StoreId = string.Empty;

		[SerializeField]
		private Text TxtTurn;
		[SerializeField]
		private Text TxtAppPrice;
		[SerializeField]
		private Text TxtCardPrice;
		[SerializeField]
		private Sprite ImgBua_2;
		[SerializeField]
		private Sprite ImgBua_3;
		[SerializeField]
		public Button BtnCard;
		[SerializeField]
		public Button BtnApp;
		[SerializeField]
		private Image Hammer;
		public bool IsCardPay;
		public EvenDapHeo evenDH;
		/// <summary>
		/// Id_Item is set from outside and defaults to 0.
		/// </summary>
		public ShopPigController ShopInApp;
		private int Id_Pig = 0;
		public int Id_Item = 0;

		public void Init (bool CardPay, int TypeHammer, string turn, string app, string card, string storeId)
		{
				if (CardPay == true) {
						BtnCard.gameObject.SetActive (true);
				} else {
						BtnCard.gameObject.SetActive (false);
				}
				// Only types 2 and 3 change the sprite; other values keep the current one.
				if (TypeHammer == 2) {
						Hammer.sprite = ImgBua_2;
				} else if (TypeHammer == 3) {
						Hammer.sprite = ImgBua_3;
				}
		
				StoreId = storeId;
				Id_Pig = TypeHammer;
				TxtTurn.text = turn + " BÚA";
				TxtAppPrice.text = app + "$";
				this.CardPrice = card;
				// Adds thousands separators to the card price, for example 20000 becomes "20,000"
				// (the separator depends on the culture). Parse throws on text that is not an
				// integer.
				card = string.Format ("{0:n0}", int.Parse (card));
				TxtCardPrice.text = card + "Đ";
				// Clearing the listeners first keeps repeated Init calls from stacking click
				// handlers.
				BtnApp.onClick.RemoveAllListeners ();
				BtnApp.onClick.AddListener (BtnAppClick);
				BtnCard.onClick.RemoveAllListeners ();
				BtnCard.onClick.AddListener (btnCardClick);
		}

		public void btnCardClick ()
		{
				SoundManager.PlaySound ("Sounds/Common/Click");
				// Passes the raw, unformatted card price and the hammer type.
				evenDH.ShowPanelCard (CardPrice, Id_Pig);
			
		}

		public void BtnAppClick ()
		{
				SoundManager.PlaySound ("Sounds/Common/Click");
				ShopInApp.BuyTurnBuyInApp (Id_Item, StoreId);
		}
}
