/*
 * Keeps one buff icon for each active timer in dataAction's timer list and lines the icons up in a
 * row. Each frame, any missing icon is loaded from the Board resources. objBuffItem removes an
 * icon when its timer runs out.
 */
using UnityEngine;
using System.Collections;

public class objBuff : MonoBehaviour {
	
	float buffMargin = 40;
	
	void Update () {
		Hashtable tmpList = dataAction.getTimerList();
		int inCount = 0;
		
		if (tmpList.Count > 0) {
			foreach(int dataNo in tmpList.Keys) {
				inCount = 0;
				// GetComponentsInChildren includes this object itself, so it is excluded from the
				// name search.
				foreach (Transform tmpObj in gameObject.GetComponentsInChildren<Transform>()) {
					if (gameObject != tmpObj.transform.gameObject) {
						if (tmpObj.name == "Buff_"+dataNo) {
							inCount++;
							break;
						}
					}
				}
				
				if (inCount <= 0) {
					GameObject tmpBuff = NGUITools.AddChild (gameObject, Resources.Load("Board/Buff_"+dataNo) as GameObject);
					// Removing "(Clone)" lets the next frame find the icon by the name Buff_
					// followed by the timer number.
					tmpBuff.name = tmpBuff.name.Replace("(Clone)", string.Empty);
				}
			}
		}
		
		inCount = 0;
		foreach (Transform tmpObj in transform) {
			if (gameObject != tmpObj.transform.gameObject) {
				// Places the direct children 40 units apart along x in order (0, 40, 80) and keeps
				// their y and z.
				tmpObj.transform.localPosition = new Vector3(buffMargin*inCount, tmpObj.transform.localPosition.y, tmpObj.transform.localPosition.z);
				inCount++;
			}
		}
	}
}
