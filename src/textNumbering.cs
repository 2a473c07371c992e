/*
 * Draws inputString as a row of character prefabs loaded from Resources/Text. Every child is
 * rebuilt on each Update, so edits to the string show at once.
 */
using UnityEngine;
using System.Collections;

public class textNumbering : MonoBehaviour {
    public string inputString;
    private GameObject objNumbering;

    public float textSpacing = 0.5f;

    public float textScale = 1;

    public bool textAlign = true;

    Hashtable repString = new Hashtable();

    void Start(){
        // Only these two characters map to words, so ':' loads NumberTypeA_colon and any other
        // character uses itself.
        repString.Add(":","colon");
        repString.Add(",","comma");
    }

    void Update(){
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        string strInputString = inputString;
        for (int i=0;i < strInputString.Length;i++) {
            string strObjName;
            if (repString.Contains(strInputString[i].ToString())) {
                strObjName = repString[strInputString[i].ToString()].ToString ();
            }
            else {
                strObjName = strInputString[i].ToString();
            }

            GameObject objs = Instantiate (Resources.Load ("Text/NumberTypeA_"+strObjName)) as GameObject;
            objs.transform.name = "NumberTypeA_"+strObjName;
            objs.transform.parent = transform;
            objs.transform.localPosition = checkPosition (i,strInputString.Length);
            objs.transform.localScale = new Vector3(transform.localScale.x*textScale,transform.localScale.y*textScale,1);
        }
    }

    /// <summary>
    /// Here n is the character index and i is the string length. With spacing 0.5 and three
    /// characters, textAlign false places them at 1, 0.5 and 0, and true places them at 0, -0.5 and
    /// -1.
    /// </summary>
    Vector3 checkPosition(int n,int i){
        if (textAlign == false) {
            return new Vector3 ((i -1 -n) * textSpacing, 0, 0);
        }
        else {
            return new Vector3 (-(n * textSpacing), 0, 0);
        }
    }

}
