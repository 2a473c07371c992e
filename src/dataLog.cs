/*
 * Shows a system message by replacing any "_sysMessage" object with a new copy under "Anchor" and
 * setting its label text.
 */
using UnityEngine;

public class dataLog : MonoBehaviour {
	public static void systemMessage(string n) {
		Destroy(GameObject.Find("_sysMessage"));
		
		GameObject p = NGUITools.AddChild(GameObject.Find("Anchor"),Resources.Load("_sysMessage") as GameObject);
		p.name = "_sysMessage";
		
		UILabel l = p.GetComponent<UILabel>();
		l.text = n;
	}
	
	public static void log() {
	}
}
