/*
 * Logs device information at start; onWrapBox adds a WrapBox prefab as a child whose okay event
 * calls onRun, which logs a message.
 */
using UnityEngine;

public class _TestScript : MonoBehaviour {

    void Start() {

        Debug.Log(SystemInfo.deviceName);
        Debug.Log(SystemInfo.deviceModel);
        Debug.Log(SystemInfo.deviceType);
        Debug.Log(SystemInfo.deviceUniqueIdentifier);
    }

    public void onWrapBox() {

        GameObject go = NGUITools.AddChild(gameObject, Resources.Load("WrapBox") as GameObject);
        go.GetComponent < plugWrapBox > ().setOkayEvent(new EventDelegate(this, "onRun"));
    }

    public void onRun() {

        Debug.Log("RUN OK!");
    }
}
