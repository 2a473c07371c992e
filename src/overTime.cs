/*
 * Counts the rounded-up metInTime up on GainValue, adding 1/20 of it plus 1 per frame. When it
 * finishes, it adds that value to the acquired score. After one more second it starts ScorePanel's
 * overScore, which then reads a score that already includes this time.
 */
using UnityEngine;
using System.Collections;

public class overTime : MonoBehaviour {

    public GameObject ScorePanel;

    private int inNum;
    private int fullNum;
    private UILabel GainValue;
    private bool inStatus;

	// Use this for initialization
	void Start () {
        GainValue = transform.FindChild("GainValue").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
        if (inStatus)
        {
            inNum += (int)Mathf.Ceil(fullNum / 20) + 1;
            GainValue.text = inNum.ToString();
            if (fullNum <= inNum)
            {
                GainValue.text = fullNum.ToString();
                inStatus = false;
                StartCoroutine("WaitRequest");
            }
        }
	}

    public void checkStart() {
        inStatus = true;
        fullNum = (int)Mathf.Ceil(dataSystem.metInTime);
    }

    private System.Collections.IEnumerator WaitRequest()
    {
        dataSystem.setAcquiredScore(fullNum);
        yield return new WaitForSeconds(1f);
        ScorePanel.GetComponent<overScore>().checkStart();
    }
}
