/*
 * Counts the acquired score up on GainValue after checkStart. Each frame it adds fullNum/30 plus
 * 1, using integer division so Ceil changes nothing. For a score of 300 the label rises by 11 per
 * frame and then shows exactly 300.
 */
using UnityEngine;

public class overScore : MonoBehaviour
{
    private int inNum;
    private int fullNum;
    private UILabel GainValue;
    private bool inStatus;

    void Start()
    {
        GainValue = transform.FindChild("GainValue").GetComponent<UILabel>();
    }

    void Update()
    {
        if (inStatus)
        {
            inNum += (int)Mathf.Ceil(fullNum / 30) + 1;
            GainValue.text = inNum.ToString();

            if (fullNum <= inNum)
            {
                GainValue.text = fullNum.ToString();
                inStatus = false;
            }
        }
    }

    public void checkStart()
    {
        inStatus = true;
        fullNum = dataSystem.getAcquiredScore();
    }
}
