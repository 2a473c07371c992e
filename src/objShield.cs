/*
 * Shows the player's shield and lets it absorb meteors, driven by the shield count kept in
 * dataSystem. FixedUpdate redraws only when that count changes: it shows a colour for the count,
 * or hides the sprite and collider at zero. A meteor touching a ready shield is destroyed and
 * starts a 1.5-second blink. During the blink, further meteors are only bounced; afterwards the
 * count drops by one.
 */
using UnityEngine;
using System.Collections;

public class objShield : MonoBehaviour {

    public int itemNo;

    private UISprite thisSprite;
    /// <summary>
    /// Starts at -1 so the first FixedUpdate refreshes the display unless the count itself is -1.
    /// </summary>
    private int inCount = -1;
    private bool inStatus = true;
    /// <summary>
    /// One RGBA colour per shield count; count n uses entry n-1, so checkShield throws for counts
    /// above five.
    /// </summary>
    private string[] itemColor = {"255,45,45,255", "255,255,0,255", "0,200,0,255", "128,0,128,255", "255,255,255,255"};

    void Awake()
    {
        // real invenory
        dataSystem.addShieldCount(dataSystem.getGameInven(itemNo));
        // Moves the inventory count for itemNo into the shield count, then sets that inventory
        // slot to the negated new shield count.
        dataSystem.setGameInven(itemNo, dataSystem.getShieldCount()*-1);

        thisSprite = GetComponent<UISprite>();
    }

	void FixedUpdate () {
	    if (dataSystem.getShieldCount() != inCount)
        {
            inCount = dataSystem.getShieldCount();
            checkShield();
        }
	}

    public bool getStatus() {
        return inStatus;
    }

    //list inventory check
    private void checkShield()
    {
        if (dataSystem.getShieldCount() > 0)
        {
            thisSprite.enabled = true;
            gameObject.GetComponent<SphereCollider>().enabled = true;
            string[] defaultColor = itemColor[dataSystem.getShieldCount() - 1].Split(",".ToCharArray());
            thisSprite.color = new Color32(byte.Parse(defaultColor[0]), byte.Parse(defaultColor[1]), byte.Parse(defaultColor[2]), byte.Parse(defaultColor[3]));
        }
        else
        {
            thisSprite.enabled = false;
            gameObject.GetComponent<SphereCollider>().enabled = false;
        }
    }

    private void OnTriggerStay(Collider hit)
    {
        switch (hit.gameObject.tag)
        {
            case "Meteor":
                if (inStatus)
                {
                    hit.gameObject.GetComponent<objMeteor>().setDestroy();
                    StartCoroutine("WaitRequest");
                }
                else
                {
                    hit.gameObject.GetComponent<objMeteor>().setDirect();
                }
                break;
        }
    }

    private System.Collections.IEnumerator WaitRequest()
    {
        inStatus = false;

        thisSprite.enabled = true;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = false;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = true;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = false;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = true;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = false;
        yield return new WaitForSeconds(0.25f);
        thisSprite.enabled = true;
        
        dataSystem.addShieldCount(-1);
        checkShield();
        inStatus = true;
    }
}
