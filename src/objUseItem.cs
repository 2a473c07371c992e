/*
 * Handles an in-game item slot. useItem spends one item from the game inventory, passes ItemNo to
 * dataAction.runItemNumber and starts a cooldown of itemRechargeTime, during which Update drains
 * the progress overlay. The slot is destroyed once the count reaches zero.
 */
using UnityEngine;

public class objUseItem : MonoBehaviour {
    public int ItemNo;
    public GameObject objCount;
    public GameObject objProgress;
    private float checkTime;
    private float idleTime;
    private bool inStatus = true;

    void Start() {
        if (ItemNo <= 0) {
            Destroy(gameObject);
        }
        objCount.GetComponent<UILabel>().text = dataSystem.getGameInven(ItemNo).ToString();
    }

    void Update() {
        if (dataSystem.getStatus()) {
            if (dataSystem.getGameInven(ItemNo) > 0) {
                if (!inStatus) {
                    if (checkTime <= Time.time) {
                        this.inStatus = true;
                        this.objProgress.GetComponent<UISprite>().fillAmount = 0F;
                    } else {
                        // The overlay shows the share of the cooldown still to run: a 10 s
                        // cooldown with 4 s gone gives 0.6.
                        this.objProgress.GetComponent<UISprite>().fillAmount = 1F - ((Time.time - idleTime) / (checkTime - idleTime));
                    }
                }
            } else {
                Destroy(gameObject);
            }
        }
    }

    public void useItem() {
        // Calls made during the cooldown are ignored.
        if (inStatus) {
            inStatus = false;
            dataSystem.setGameInven(ItemNo, -1); //사용했으니 하나 삭감
            objCount.GetComponent<UILabel>().text = dataSystem.getGameInven(ItemNo).ToString();
            dataAction.runItemNumber(ItemNo);
            idleTime = Time.time;
            checkTime = idleTime + dataSystem.itemRechargeTime;
        }
    }
}
