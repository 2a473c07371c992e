/*
 * Moves a destructible block around the play area and handles what it touches. Once checkStart is
 * called and dataSystem.getStatus() is true, FixedUpdate moves the block by inSpeed along
 * horDirect and verDirect, first pulling it back inside the area if it has crossed the edge.
 * OnTriggerStay reverses those directions when the block touches walls, the ceiling, the guide
 * line or other blocks, and lowers NowHP on missile hits. triggerObject makes each contact count
 * once until OnTriggerExit drops it. At zero HP, destroyObject stops the block, passes defScore
 * on, calls dataSystem.getItem and plays three sprite frames before removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class objBlock : MonoBehaviour {
    public float FullHP = 100;
    public float NowHP;
    public float horDirect;
    public float verDirect;
    public int defScore;
    public int defExp;
    /// <summary>
    /// Distance moved per physics step for each unit of horDirect or verDirect; with horDirect 1
    /// the block moves 1.8 units right each step.
    /// </summary>
    private float inSpeed = 1.8F;
    private float SizeX;
    private float SizeY;
    private string SpriteName;
    private UISprite thisSprite;
    /// <summary>
    /// Holds colliders already acted on while contact lasts, because OnTriggerStay fires again
    /// every physics step.
    /// </summary>
    private System.Collections.ArrayList triggerObject = new System.Collections.ArrayList();
    private bool inStatus;

    void Start() {
        NowHP = FullHP;
        thisSprite = GetComponent<UISprite>();
        thisSprite.depth = 2;
        thisSprite.enabled = true;
        SpriteName = thisSprite.spriteName;
        // Drops the last character of the sprite name to keep a base name; damage frames append 1
        // to 3 to it and death frames append 4 to 6.
        SpriteName = SpriteName.Substring(0, SpriteName.Length - 1);
        SizeX = GetComponent<BoxCollider>().size.x; //블럭길이
        SizeY = GetComponent<BoxCollider>().size.y;
    }

    void FixedUpdate() {
        if (dataSystem.getStatus()) {
            if (inStatus) {
                if (horDirect != 0) {
                    // The horizontal limit is half the play width minus half the block width.
                    // Width 720 and SizeX 100 give 310, so a block at x 315 snaps to 310 before
                    // this step's move.
                    if (Mathf.Abs((dataSystem.getWidth() / 2) - (SizeX / 2)) < Mathf.Abs(transform.localPosition.x)) {
                        //넓이를 넘는다면
                        transform.localPosition = new Vector3(((dataSystem.getWidth() / 2) - (SizeX / 2)) * (transform.localPosition.x > 0 ? 1 : -1), transform.localPosition.y, transform.localPosition.z);
                    }
                    transform.localPosition += new Vector3(inSpeed * horDirect, 0, 0);
                }
                if (verDirect != 0) {
                    // The vertical range runs from the top limit (half height minus half block
                    // height) down to minus half of that limit. Height 1280 and SizeY 80 give 600
                    // and -300; the snap divides by 1 above zero and by -2 below it to land on
                    // those bounds.
                    if (transform.localPosition.y < ((dataSystem.getHeight() / 2) - (SizeY / 2)) / -2 || ((dataSystem.getHeight() / 2) - (SizeY / 2)) < transform.localPosition.y) {
                        //높이를 넘는다면
                        transform.localPosition = new Vector3(transform.localPosition.x, ((dataSystem.getHeight() / 2) - (SizeY / 2)) / (transform.localPosition.y > 0 ? 1 : -2), transform.localPosition.z);
                    }
                    transform.localPosition += new Vector3(0, inSpeed * verDirect, 0);
                }
            }
        }
    }

    public void checkStart() {
        inStatus = true;
    }

    private void OnTriggerStay(Collider hit) {
        if (inStatus) {
            switch (hit.gameObject.tag) {
                case "Structure":
                    if (checkObject(hit.gameObject)) {
                        triggerObject.Add(hit.gameObject);
                        switch (hit.gameObject.name) {
                            case "WallLeft":
                            case "WallRight":
                                horDirect = horDirect * -1;
                                break;
                            case "Ceiling":
                            case "GuideLine":
                                verDirect = verDirect * -1;
                                break;
                        }
                    }
                    break;
                case "Block":
                    if (checkObject(hit.gameObject)) {
                        triggerObject.Add(hit.gameObject);
                        // Reverses each non-zero direction; a zero direction stays zero.
                        horDirect = horDirect * (horDirect != 0 ? -1 : 1);
                        verDirect = verDirect * (verDirect != 0 ? -1 : 1);
                    }
                    break;
                case "Missile":
                    if (checkObject(hit.gameObject)) {
                        triggerObject.Add(hit.gameObject);
                        if (int.Parse(dataSystem.getOption("SOUND")) == 1) {
                            StartCoroutine("OnSound");
                        }
                        // A block whose NowHP equals 99999 takes no damage and never reaches
                        // destroyObject.
                        if (NowHP != 99999) {
                            NowHP = NowHP - dataSystem.getCharDamage();
                            // The sprite stage follows the remaining share of HP. FullHP 100 and
                            // damage 30 leave 70%, which gives frame 2; below 25% the sprite is
                            // left as it was.
                            float HPRate = (NowHP / FullHP) * 100;
                            if (HPRate >= 75) {
                                thisSprite.spriteName = SpriteName + "1";
                            } else if (HPRate >= 50) {
                                thisSprite.spriteName = SpriteName + "2";
                            } else if (HPRate >= 25) {
                                thisSprite.spriteName = SpriteName + "3";
                            }
                            if (NowHP <= 0) {
                                // destroyObject clears inStatus before its first wait, so later
                                // trigger calls ignore this block while it plays its death frames.
                                StartCoroutine("destroyObject", hit);
                            }
                        }
                    }
                    break;
            }
        }
    }

    IEnumerator OnSound() {
        GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(2F);
        GetComponent<AudioSource>().enabled = false;
    }

    void OnTriggerExit(Collider hit) {
        if (triggerObject.Count > 0) {
            // The break right after Remove is needed, because enumerating an ArrayList after
            // changing it throws InvalidOperationException.
            foreach (GameObject obj in triggerObject) {
                if (obj == hit.gameObject) {
                    triggerObject.Remove(obj);
                    break;
                }
            }
        }
    }

    private bool checkObject(GameObject m) {
        if (triggerObject.Count > 0) {
            foreach (GameObject obj in triggerObject) {
                if (obj == m) {
                    return false;
                }
            }
        }
        return true;
    }

    IEnumerator destroyObject(Collider hit) {
        inStatus = false;
        int gainScore = defScore;
        if (gainScore > 0) {
            dataSystem.setAcquiredScore(gainScore);
            GameObject instScore = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Creatures/Effects/ScoreLabel") as GameObject);
            instScore.transform.localPosition = transform.localPosition;
            instScore.GetComponent<UILabel>().text = gainScore.ToString();
        }
        // Passes a point 10 units below the block's centre to dataSystem.getItem.
        dataSystem.getItem(transform.localPosition.x, transform.localPosition.y - 10);
        yield return new WaitForSeconds(0.2F);
        thisSprite.spriteName = SpriteName + "4";
        // The collider stops being a trigger after the first 0.2 s; the whole sequence takes 0.8 s
        // before Destroy.
        GetComponent<BoxCollider>().isTrigger = false;
        yield return new WaitForSeconds(0.2F);
        thisSprite.spriteName = SpriteName + "5";
        yield return new WaitForSeconds(0.2F);
        thisSprite.spriteName = SpriteName + "6";
        yield return new WaitForSeconds(0.2F);
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns the collider size as [SizeX, SizeY]; both values are zero until Start has run.
    /// </summary>
    public float[] getInfo() {
        float[] obj = new float[2];
        obj[0] = this.SizeX;
        obj[1] = this.SizeY;
        return obj;
    }
}
