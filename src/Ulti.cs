using System;
using UnityEngine;
using UnityEngine.UI;

public static class Ulti {
	
	static RectTransform rectCanvas;

	/// <summary>
	/// Converts the screen positon to canvas.
	/// </summary>
	/// <returns>The screen positon to canvas.</returns>
	/// <param name="screenPos">Screen position.</param>
	public static Vector2 ConvertScreenPositonToCanvas (Vector2 screenPos, CanvasScaler canvasScaler, float screenWid, float screenHei) {
		Vector2 result = Vector2.zero;
        
        RectTransform canvasScaler_rect = canvasScaler.GetComponent<RectTransform>();
        result.x = screenPos.x / screenWid * canvasScaler_rect.sizeDelta.x;
        result.y = screenPos.y / screenHei * canvasScaler_rect.sizeDelta.y;
		return result;
	}

	/// <summary>
	/// Converts the hexstring to color.
	/// </summary>
	/// <returns>The hexstring to color.</returns>
	/// <param name="hexString">Hex string.</param>
	public static Color ConvertHexStringToColor(string hexString)
	{
		hexString=hexString.ToUpper();
		var R = Convert.ToInt32(hexString.Substring(0, 2), 16) / 255.0f;
		var G = Convert.ToInt32(hexString.Substring(2, 2), 16) / 255.0f;
		var B = Convert.ToInt32(hexString.Substring(4, 2), 16) / 255.0f;
		if (hexString.Length == 8)
		{
			var A = Convert.ToInt32(hexString.Substring(6, 2), 16) / 255.0f;
			return new Color(R, G, B, A);
		}

		return new Color(R, G, B, 1);
	}


	public static Color ConvertPercentStringToColor(float red, float green, float blue, float alpha) {
		return new Color (red, green, blue, alpha);
	}

	/// <summary>
	/// Adds the color of the string.
	/// </summary>
	/// <returns>The string color.</returns>
	/// <param name="contend">Contend.</param>
	/// <param name="colorCode">Color code.</param>
	public static string AddStringColor(System.Object contend, string colorCode) {
		return "<color=#" + colorCode + ">" + contend.ToString () + "</color>";
	}

	/// <summary>
	/// Random the range.
	/// </summary>
	/// <returns>The range.</returns>
	/// <param name="minValue">Minimum value.</param>
	/// <param name="maxValue">Max value.</param>
	public static float RandomRange (float minValue, float maxValue) {
		return UnityEngine.Random.Range(minValue, maxValue);
	}

	public static int RandomRange (int minValue, int maxValue) {
		return UnityEngine.Random.Range(minValue, maxValue);
	}

	/// <summary>
	/// Convers the count down time to text.
	/// </summary>
	/// <returns>The count down time to text.</returns>
	/// <param name="totalSecond">Total second.</param>
	public static string convertCountDownTimeToText (int totalSecond) {

		int day, hour, minute, second;
		day = totalSecond / (24 * 3600);
		hour = totalSecond / (60 * 60) % 24;
		minute = totalSecond / 60 % 60;
		second = totalSecond % 60;
		string dayString = (day > 9 ? day.ToString() : "0" + day) + "d ";
		string hourString = (hour > 9 ? hour.ToString() : "0" + hour) + ":";
		string minuteString = (minute > 9 ? minute.ToString() : "0" + minute) + ":";
		string secondStrtng = (second > 9 ? second.ToString() : "0" + second) + string.Empty;

		if (day != 0) {
			hourString = hourString.TrimEnd(':');
			minuteString = string.Empty;
			secondStrtng = string.Empty;
		}
        else if (hour != 0)
        {
            minuteString = minuteString.TrimEnd(':');
            dayString = string.Empty;
            secondStrtng = string.Empty;
        }
        else if (minute != 0)
        {
            dayString = string.Empty;
            hourString = string.Empty;
        }
        else {
			dayString = string.Empty;
			hourString = string.Empty;
		}
		

		return dayString + hourString + minuteString + secondStrtng;
	}
}
