/*
 * Singleton, set in Awake, that writes a message into a text field.
 */
using UnityEngine;

public class PingPongManager : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text txtTime;
	public static PingPongManager instance;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
	
	}

	public void Show(string _msg)
	{
		txtTime.text = _msg;
	}
}
