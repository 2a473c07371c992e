/*
 * Bridges to the Android activity: Awake fetches the current activity, OnLoad calls its CheckTest
 * method, and AndroidMessage shows a received string in a label and logs it.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
	public AndroidJavaObject	javaObject;
	private void	Awake()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		this.javaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public void	OnLoad()
	{
		this.javaObject.Call("CheckTest", new object[0]);
	}
	
	private void AndroidMessage(string msg)
	{
		UnityEngine.GameObject msgLabel = UnityEngine.GameObject.Find("MsgLabel/Label");
		msgLabel.GetComponent<UILabel>().text = msg;
        dataLog.systemMessage(msg);
	}
}
