/*
 * Exposes two click handlers that each open a fixed web page through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public sealed class anotherGame : MonoBehaviour
{
	public void onGame1Click()
	{
		Application.OpenURL("http://www.pujia8.com/library/11813/");
	}

	public void onGame2Click()
	{
		Application.OpenURL("http://www.pujia8.com/library/11815/");
	}
}
