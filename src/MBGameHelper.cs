/*
 * Logs or formats a card's value and type, and converts card IDs between two numbering layouts.
 */
using UnityEngine;

public class MBGameHelper {

	public static void LogCard(int _id) {
		BaseCardInfo _cardInfo = BaseCardInfo.Get(_id);
		Debug.Log ("Card: "+_cardInfo.Value+" - "+_cardInfo.Type);

	}

	public static string GetCard(int _id) {
		BaseCardInfo _cardInfo = BaseCardInfo.Get(_id);
		return _cardInfo.Value.ToString()+" - "+_cardInfo.Type.ToString();
	}

	/// <summary>
	/// Chuyển từ BadID sang GoodID
	/// </summary>
	public static int GoodID(int _badID) {
		// Example: 27 gives value 27 % 13 + 1 = 2 and type 27 / 13 = 2, so the result is 22.
		// BadID(22) gives (2 * 13 + 2) - 1 = 27 back.
		int _valueRemainder = (_badID % 13) + 1;
		int _typeQuotient = _badID / 13;
		return _valueRemainder * 10 + _typeQuotient;
	}

	/// <summary>
	/// Chuyển từ GoodID sang BadID
	/// </summary>
	public static int BadID(int _goodID) {
		int _valueQuotient = _goodID / 10;
		int _typeRemainder = _goodID % 10;

		int _badID = ((_typeRemainder * 13) + _valueQuotient % 14) - 1;
		return _badID;
	}
}
