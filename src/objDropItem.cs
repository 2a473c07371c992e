/*
 * Runs a dropped pickup from its fall to collection or expiry. While dataSystem.getStatus() is
 * true, the pickup falls by dropSpeed per step, drifting toward the character once the magnet
 * catches it. At the landing line it switches effects and lives for itemLiveTime seconds, blinking
 * during the last itemAlertTime of them. On Player contact it passes ItemNo to
 * dataAction.runItemNumber, shows a gold or time label for some item numbers, then shrinks and is
 * destroyed 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class objDropItem : MonoBehaviour {
    public int ItemNo;
    public float dropSpeed = 10F;
    private bool dropStatus = true;
    private float dropTime;
    private GameObject objChar;
    private bool inStatus = true;
    private bool magnetStatus;

    void Awake() {
        if (ItemNo <= 0) {
            Destroy(gameObject);
        }
        this.objChar = GameObject.Find("UI Root/Camera/Anchor/GamePanel/Character");
    }

    void FixedUpdate() {
        if (dataSystem.getStatus()) {
            // The magnet catch needs dataSystem.getMagnet() and the item within 300 units
            // horizontally and 200 vertically of the character. Once set, magnetStatus stays true.
            if (dataSystem.getMagnet() && !magnetStatus) {
                if (Mathf.Abs(transform.localPosition.x - this.objChar.transform.localPosition.x) <= 300) {
                    if (Mathf.Abs(transform.localPosition.y - this.objChar.transform.localPosition.y) <= 200) {
                        this.magnetStatus = true;
                    }
                }
            }
            if (dropStatus) {
                if (this.magnetStatus) {
                    // The sideways step is dropSpeed scaled by horizontal over vertical distance,
                    // signed toward the character. With dropSpeed 10, an item 60 to the right and
                    // 200 apart vertically moves by -3.
                    float mCoeff = (transform.localPosition.x > this.objChar.transform.localPosition.x ? -1 : 1) * (dropSpeed * (Mathf.Abs(transform.localPosition.x - this.objChar.transform.localPosition.x) / Mathf.Abs(transform.localPosition.y - this.objChar.transform.localPosition.y)));
                    // Steps smaller than 0.5 are raised to 0.5 and keep their sign; a zero step
                    // becomes -0.5.
                    mCoeff = Mathf.Abs(mCoeff) >= 0.5 ? mCoeff : mCoeff > 0 ? 0.5F : -0.5F;
                    transform.localPosition = transform.localPosition + new Vector3(mCoeff, 0, 0);
                }
                transform.localPosition = transform.localPosition - new Vector3(0, dropSpeed, 0);
                // The landing line is half the play height times creatureActivity[2]; crossing it
                // snaps the item onto the line.
                if (((dataSystem.getHeight() / 2) * dataSystem.creatureActivity[2]) >= transform.localPosition.y) {
                    transform.localPosition = new Vector3(transform.localPosition.x, (dataSystem.getHeight() / 2) * dataSystem.creatureActivity[2], transform.localPosition.z);
                    transform.FindChild("dropEffect").gameObject.SetActive(false);
                    transform.FindChild("idleEffect").gameObject.SetActive(true);
                    this.dropTime = dataSystem.itemLiveTime + Time.time;
                    this.dropStatus = false;
                    // Removes the current TweenAlpha so that the blink added later by
                    // WaitEffectRequest runs alone.
                    Destroy(GetComponent<TweenAlpha>());
                    StartCoroutine("WaitEffectRequest");
                }
            } else {
                if (Time.time >= dropTime) {
                    Destroy(gameObject);
                }
            }
        }
    }

    IEnumerator OnTriggerEnter(Collider hit) {
        // inStatus stops a second contact during the 0.2 s shrink from applying the item twice.
        if (hit.gameObject.tag == "Player" && inStatus) {
            inStatus = false;
            // Effects run only for item numbers found in dataSystem.dataItemStats; other items are
            // still shrunk and destroyed.
            if (dataSystem.dataItemStats.Contains(ItemNo)) {
                Hashtable item = new Hashtable();
                float rst;
                GameObject objEffect;
                switch (ItemNo) {
                    case 1:
                    case 2:
                    case 3:
                        item = dataSystem.getItemRefStats(ItemNo);
                        // The label value comes from dataAction.checkStats with the item's
                        // AppIdx1, AppCount1 and Level entries, and is shown 50 units above the
                        // item.
                        rst = dataAction.checkStats(int.Parse(item["AppIdx1"].ToString()), int.Parse(item["AppCount1"].ToString()), int.Parse(item["Level"].ToString()));
                        objEffect = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Creatures/Effects/GoldLabel") as GameObject);
                        objEffect.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 50, transform.localPosition.z);
                        objEffect.GetComponent<UILabel>().text = rst.ToString();
                        if (dataSystem.getDoubleGold()) {
                            objEffect.transform.Find("DoubleStatus").gameObject.SetActive(true);
                        }
                        break;
                    case 5:
                        item = dataSystem.getItemRefStats(ItemNo);
                        rst = dataAction.checkStats(int.Parse(item["AppIdx1"].ToString()), int.Parse(item["AppCount1"].ToString()), int.Parse(item["Level"].ToString()));
                        objEffect = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Creatures/Effects/TimeLabel") as GameObject);
                        objEffect.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 50, transform.localPosition.z);
                        objEffect.GetComponent<UILabel>().text = rst.ToString() + "s";
                        break;
                }
                dataAction.runItemNumber(ItemNo);
            }
            if (int.Parse(dataSystem.getOption("SOUND")) == 1) {
                GetComponent<AudioSource>().enabled = true;
            }
            transform.localScale = new Vector3(0.01F, 0.01F, 1F);
            yield return new WaitForSeconds(0.2F);
            Destroy(gameObject);
        }
    }

    IEnumerator WaitEffectRequest() {
        // Starts the blink itemAlertTime seconds before the dropTime set at landing.
        yield return new WaitForSeconds(dataSystem.itemLiveTime - dataSystem.itemAlertTime);
        TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
        // With from 0 and to 1, this curve moves alpha through 1, 0.2 and back to 1 in each 0.5 s
        // loop.
        tween.animationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5F, 0.2F), new Keyframe(1, 1));
        tween.from = 0;
        tween.to = 1;
        tween.duration = 0.5F;
        tween.style = UITweener.Style.Loop;
        tween.Play();
    }
}
