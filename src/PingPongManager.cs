using UnityEngine;

public class PingPongManager : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text txtTime;
	public static PingPongManager instance;

	public void Init()
	{
	
	}

	public void Show(string _msg)
	{
		txtTime.text = _msg;
	}
}
