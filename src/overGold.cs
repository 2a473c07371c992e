/*
 * Counts acquired gold up on the GainValue label after checkStart. Each frame adds fullNum/30 plus
 * 1, using integer division so Ceil changes nothing. For 300 gold the label rises by 11 per frame
 * and ends on exactly 300.
 */
using UnityEngine;

public class overGold : MonoBehaviour {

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
        fullNum = dataSystem.getAcquiredGold();
    }
}
