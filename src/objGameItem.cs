/*
 * On checkStart, spawns the Items/ItemU_ prefab for each game-inventory entry that has a positive
 * count and an existing resource.
 */
using UnityEngine;
using System.Collections;

public class objGameItem : MonoBehaviour {
    private float itemMargin = 85;

	public void checkStart(){
        StartCoroutine("WaitStartRequest");
    }

    IEnumerator WaitStartRequest() {
        if (dataSystem.usrGameInven.Count > 0) {
            int i = 0;
            foreach (DictionaryEntry Item in dataSystem.usrGameInven) {
                // i advances only for spawned items, so the items stack 85 units apart with no
                // gaps.
                if (int.Parse(Item.Value.ToString()) > 0 && Resources.Load("Items/ItemU_" + Item.Key.ToString()) != null) {
                    GameObject instObj = NGUITools.AddChild(gameObject, Resources.Load("Items/ItemU_" + Item.Key.ToString()) as GameObject);
                    // Strips the (Clone) suffix so the instance keeps the prefab's name.
                    instObj.name = instObj.name.Replace("(Clone)", string.Empty);
                    instObj.transform.localPosition = new Vector3(0, this.itemMargin * i, 0);
                    i ++;
                }
            }
        }
        yield return new WaitForSeconds(0.1F);
    }
}
