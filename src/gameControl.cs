/*
 * Drives the player character in the play scene: each physics step it resets the on-screen buttons
 * to idle, reads touches, mouse or keyboard, and maps them to moving, firing, using items or
 * pausing. The inStatus flag is a lock that the fire and pause coroutines clear while they run,
 * which blocks input and motion changes until they finish. inDirect records the facing (true for
 * right) and selects between two sets of animation codes. A Comet, or a Meteor without shield,
 * ends the run, and diePlayer posts the run's score, gold, experience and items to /game/outgame,
 * applies the reply to the stored stats and shows the game-over panel.
 */
using UnityEngine;
using System.Collections;

public class gameControl : MonoBehaviour {

    /// <summary>
    /// The four button objects are compared with raycast hits in checkInputEvent; their sprites are
    /// cached in Awake.
    /// </summary>
    public GameObject btnLeft;
    public GameObject btnRight;
    public GameObject btnFire;
    public GameObject btnPause;
    private UISprite LeftSprite;
    private UISprite RightSprite;
    private UISprite FireSprite;
    private UISprite PauseSprite;
    public GameObject PanelGameover;
    public GameObject PanelPause;
    public GameObject UiReconnect;
    /// <summary>
    /// Last two-digit motion code passed to changeMotion, e.g. "02" while moving left.
    /// </summary>
    public string thisMotion;
    /// <summary>
    /// Facing flag, true for right. Left-facing motions use codes 01, 02, 03 and 05; right-facing
    /// ones use 06, 07, 08 and 10.
    /// </summary>
    public bool inDirect = true;
    /// <summary>
    /// Input lock: WaitFireRequest and PauseRequest set it false while they run. FixedUpdate,
    /// movement, stop, fire and pause all check it, so input is ignored until the coroutine sets it
    /// back to true.
    /// </summary>
    public bool inStatus = true;
    private RaycastHit scrTouched;
    private GameObject instParent;
    /// <summary>
    /// Time.time when this component woke; diePlayer adds the whole seconds since then to PLAYTIME.
    /// </summary>
    private float runTime;

    /// <summary>
    /// Finds the parent for spawned missiles by scene path and caches the four button sprites used
    /// by resetControl and the handlers.
    /// </summary>
    void Awake() {

        instParent = GameObject.Find("GamePanel/UI/Creature");
        this.gameObject.GetComponent < CharacterController > ().enabled = true;

        LeftSprite = btnLeft.GetComponent < UISprite > ();
        RightSprite = btnRight.GetComponent < UISprite > ();
        FireSprite = btnFire.GetComponent < UISprite > ();
        PauseSprite = btnPause.GetComponent < UISprite > ();
        runTime = Time.time;
    }
    
    /// <summary>
    /// Runs only while unlocked. Buttons are reset to idle first, so a sprite shows hover only in a
    /// step where its button was hit. Touches take priority over the mouse, and the mouse over
    /// keyboard input; with none of them the character gets its stop motion.
    /// </summary>
    void FixedUpdate() {
    
        if (inStatus) {
        
            resetControl();
        
            if (Input.touchCount > 0) {
            
                // Every touch is raycast, so several buttons can act in the same step, e.g. left
                // and fire together.
                for (int i = 0; i < UICamera.touchCount; i++) {
                
                    if (UICamera.Raycast(UICamera.GetTouch(i).pos, out scrTouched)) {
                    
                        checkInputEvent(scrTouched.collider.gameObject);
                    }
                }
            } else if (Input.GetMouseButton(0)) {
            
                // The mouse uses the last touch position recorded by UICamera.
                if (UICamera.Raycast(UICamera.lastTouchPosition, out scrTouched)) {
                
                    checkInputEvent(scrTouched.collider.gameObject);
                }
            } else if (Input.GetButton("Horizontal") || Input.GetButton("Fire") || Input.GetButton("UseItem1") || Input.GetButton("UseItem2") || Input.GetButton("UseItem3") || Input.GetButton("Pause")) {

                // The axis sign picks the direction; fire, item and pause buttons are checked
                // separately, so they can combine with movement.
                if (Input.GetAxis("Horizontal") > 0) {

                    onRight();
                } else if (Input.GetAxis("Horizontal") < 0) {

                    onLeft();
                }
                if (Input.GetButton("Fire")) {

                    onFire();
                }
                if (Input.GetButton("UseItem1")) {

                    onItem(dataSystem.useItemIdx_1);
                }
                if (Input.GetButton("UseItem2")) {

                    onItem(dataSystem.useItemIdx_2);
                }
                if (Input.GetButton("UseItem3")) {

                    onItem(dataSystem.useItemIdx_3);
                }
                if (Input.GetButton("Pause")) {

                    onPause();
                }
            } else {

                onStop();
            }
        }
    }
    
    /// <summary>
    /// Sets all four button sprites to idle and applies the stop motion; handlers set hover again
    /// for buttons active in this step.
    /// </summary>
    void resetControl() {
    
        LeftSprite.spriteName = "btn_arrow_left_idle";
        RightSprite.spriteName = "btn_arrow_right_idle";
        FireSprite.spriteName = "btn_attack_idle";
        PauseSprite.spriteName = "btn_pause_idle";
        
        onStop();
    }
    
    /// <summary>
    /// Maps a hit object to its handler; a hit on any other collider gives the stop motion.
    /// </summary>
    public void checkInputEvent(GameObject obj) {
    
        if (obj == btnLeft) {
        
            onLeft();
        } else if (obj == btnRight) {
        
            onRight();
        } else if (obj == btnFire) {
        
            onFire();
        } else if (obj == btnPause) {
        
            onPause();
        } else {
        
            onStop();
        }
    }
    
    /// <summary>
    /// Moves left by getCharSpeedRevision per call while local x is above -375, otherwise sets x to
    /// -375. changeMotion gets inDirect, so the motion restarts from frame 1 only when the
    /// character turns from facing right.
    /// </summary>
    public void onLeft() {

        if (dataSystem.getStatus() && inStatus) {

            LeftSprite.spriteName = "btn_arrow_left_hover";
            changeMotion("02", inDirect);

            inDirect = false;

            if (transform.localPosition.x > -375) {

                transform.position += new Vector3(-dataSystem.getCharSpeedRevision(), 0, 0);
            } else
            {

                transform.localPosition = new Vector3(-375, transform.localPosition.y, transform.localPosition.z);
            }
        }
    }
    
    /// <summary>
    /// Mirror of onLeft with the limit at +375; changeMotion gets !inDirect, so frames restart only
    /// when turning from left.
    /// </summary>
    public void onRight() {

        if (dataSystem.getStatus() && inStatus) {

            RightSprite.spriteName = "btn_arrow_right_hover";
            changeMotion("07", !inDirect);

            inDirect = true;

            if (transform.localPosition.x < 375) {

                transform.position += new Vector3(dataSystem.getCharSpeedRevision(), 0, 0);
            } else
            {

                transform.localPosition = new Vector3(375, transform.localPosition.y, transform.localPosition.z);
            }
        }
    }
    
    /// <summary>
    /// With bullets left it starts WaitFireRequest when unlocked; with none it shows the
    /// charEnergyEmpty effect while no child of that name exists.
    /// </summary>
    public void onFire() {

        if (dataSystem.getStatus()) {

            if (dataSystem.getBullet() > 0) {

                if (inStatus) {

                    StartCoroutine("WaitFireRequest");
                }
            } else {

                if (transform.FindChild("charEnergyEmpty") == null && inStatus) {

                    // 에너지 효과.
                    GameObject instEffect = NGUITools.AddChild(gameObject, Resources.Load("Effects/charEnergyEmpty") as GameObject);
                    // Removing the clone suffix lets the FindChild check above match this
                    // instance, so no second effect is added while it exists.
                    instEffect.name = instEffect.name.Replace("(Clone)", string.Empty);
                    instEffect.transform.localPosition = new Vector3(30, 45, 0);
                }
            }
        }
    }
    
    /// <summary>
    /// Locks input, spawns the fire effect and a missile, calls setBullet(-1), plays the fire
    /// motion, then waits getFireDelay seconds before unlocking and returning to the stop motion.
    /// </summary>
    IEnumerator WaitFireRequest() {

        if (!inStatus) {
            yield break;
        }

        inStatus = false;

        // 캐릭터에 튀는 효과.
        GameObject instEffect = NGUITools.AddChild(gameObject, Resources.Load("Effects/charFireMissile") as GameObject);
        instEffect.transform.localPosition = new Vector3(0, 45, 0);

        // 미사일.
        string nameMissile;
        // Stat_6 picks the missile prefab: 1 gives Missile_2, 2 gives Missile_3, any other value
        // gives Missile_1. The stat must parse as an int.
        switch (int.Parse(dataSystem.getCharStats("Stat_6")))
        {

            case 1:
                nameMissile = "2";
                break;
            case 2:
                nameMissile = "3";
                break;

            default:
                nameMissile = "1";
                break;
        }

        // The missile is a child of the creature container, not of the character; x follows the
        // character's local x and y starts at -200.
        GameObject instMissile = NGUITools.AddChild(instParent, Resources.Load("Missiles/Missile_" + nameMissile) as GameObject);
        instMissile.name = instMissile.name.Replace("(Clone)", string.Empty);
        instMissile.transform.localPosition = new Vector3(transform.localPosition.x, -200, instMissile.transform.position.z);
        // Sprite height comes from getBulletLength; the collider takes that height and its center
        // moves down by half, so the box spans from the origin downward. E.g. height 300 gives
        // size.y 300 and center y -150.
        instMissile.GetComponent < UISprite > ().height = (int)dataSystem.getBulletLength();
        instMissile.GetComponent < BoxCollider > ().size = new Vector3(instMissile.GetComponent < BoxCollider > ().size.x, instMissile.GetComponent < UISprite > ().height, instMissile.GetComponent < BoxCollider > ().size.z);
        instMissile.GetComponent < BoxCollider > ().center = new Vector3(0, -(instMissile.GetComponent < UISprite > ().height / 2), 0);
        dataSystem.setBullet(-1);

        FireSprite.spriteName = "btn_attack_hover";
        // Fire motion by facing, restarting from frame 1: 03 when facing left, 08 when facing
        // right.
        switch (inDirect)
        {

            case false:
                changeMotion("03", true);
                break;
            case true:
                changeMotion("08", true);
                break;
        }

        // inStatus stays false during the whole delay, so FixedUpdate skips all input, movement
        // included, until the cooldown ends.
        yield return new WaitForSeconds(dataSystem.getFireDelay());
        inStatus = true;

        onStop();
    }
    
    /// <summary>
    /// Sets the idle motion for the current facing without restarting frames; does nothing while
    /// locked or when getStatus is false.
    /// </summary>
    public void onStop() {

        if (dataSystem.getStatus() && inStatus) {
            switch (inDirect)
            {

                case false:
                    changeMotion("01", false);
                    break;
                case true:
                    changeMotion("06", false);
                    break;
            }
        }
    }
    
    /// <summary>
    /// n comes from useItemIdx_1 to _3 in FixedUpdate. The item is used only when Items/ItemU_n
    /// exists; unlike the other handlers, this does not check inStatus.
    /// </summary>
    public void onItem(int n) {

        if (dataSystem.getStatus() && GameObject.Find("Items/ItemU_" + n)) {

            GameObject.Find("Items/ItemU_" + n).GetComponent < objUseItem > ().useItem();
        }
    }
    
    /// <summary>
    /// Starts PauseRequest only while pauseStatus is true, which PauseRequest treats as running;
    /// offPause skips that check, so it toggles in either state.
    /// </summary>
    public void onPause() {

        if (inStatus && dataSystem.pauseStatus) {

            StartCoroutine("PauseRequest");
        }
    }

    public void offPause() {

        if (inStatus) {

            StartCoroutine("PauseRequest");
        }
    }
    
    /// <summary>
    /// Toggles pause. E.g. with pauseStatus true: PanelPause is shown, the flag becomes false, the
    /// four buttons are hidden and timeScale becomes 0; the next call reverses all of this.
    /// </summary>
    IEnumerator PauseRequest() {

        inStatus = false;

        PauseSprite.spriteName = "btn_pause_hover";

        PanelPause.SetActive(dataSystem.pauseStatus);
        dataSystem.pauseStatus = !dataSystem.pauseStatus;
        btnLeft.SetActive(dataSystem.pauseStatus);
        btnRight.SetActive(dataSystem.pauseStatus);
        btnFire.SetActive(dataSystem.pauseStatus);
        btnPause.SetActive(dataSystem.pauseStatus);

        // A zero-second wait defers the unlock and the timeScale change to a later frame.
        yield return new WaitForSeconds(0.0F);
        inStatus = true;
        
        Time.timeScale = dataSystem.pauseStatus ? 1 : 0;
    }
    
    /// <summary>
    /// Sets the animation prefix to character_1_&lt;n&gt;_, e.g. "07" gives character_1_07_. With s
    /// true the sprite is also set to frame 1, so the new motion starts from its first frame.
    /// </summary>
    void changeMotion(string n, bool s) {

        thisMotion = n;

        if (s) {

            GetComponent < UISprite > ().spriteName = "character_1_" + n + "_1";
        }

        GetComponent < UISpriteAnimation > ().namePrefix = "character_1_" + n + "_";
    }
    
    /// <summary>
    /// While gameStatus is true, a Comet ends the run, and so does a Meteor when getShieldCount is
    /// zero or less. gameStatus is cleared first, so later trigger calls for the same contact do
    /// nothing.
    /// </summary>
    void OnTriggerStay(Collider hit) {

        switch (hit.gameObject.tag)
        {

            case "Meteor":
            case "Comet":
                if (dataSystem.gameStatus) {

                    if (hit.gameObject.tag == "Comet" || (dataSystem.getShieldCount() <= 0 && hit.gameObject.tag == "Meteor")) {

                        dataSystem.gameStatus = false;

                        switch (inDirect)
                        {

                            case false:
                                changeMotion("05", true);
                                break;
                            case true:
                                changeMotion("10", true);
                                break;
                        }
                        // The death motion plays once at 20 fps; the controller is disabled, and
                        // the AudioSource is enabled only when SOUND is 1.
                        GetComponent < UISpriteAnimation > ().framesPerSecond = 20;
                        GetComponent < UISpriteAnimation > ().loop = false;

                        GetComponent < CharacterController > ().enabled = false;

                        if (int.Parse(dataSystem.getOption("SOUND")) == 1) {
                            GetComponent < AudioSource > ().enabled = true;
                        }

                        StartCoroutine("diePlayer");
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Hides the reconnect UI and runs the whole diePlayer request again, including the 0.5 second
    /// wait.
    /// </summary>
    public void dieReconnect() {

        UiReconnect.SetActive(false);
        StartCoroutine("diePlayer");
    }
    
    IEnumerator diePlayer() {

        btnPause.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        
        // online requester. ( outGame )
        Hashtable udata = new Hashtable();
        udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
        // Score is the acquired score plus metInTime rounded up, e.g. 1200 and 45.2 give "1246".
        // The same sum is recomputed below for BESTSCORE.
        udata.Add("S", (dataSystem.getAcquiredScore() + (int)Mathf.Ceil(dataSystem.metInTime)).ToString());
        udata.Add("G", dataSystem.getAcquiredGold().ToString());
        udata.Add("E", dataSystem.getAcquiredExperience().ToString());

        // Each game-inventory entry is sent under the key I[<key>].
        foreach(DictionaryEntry item in dataSystem.usrGameInven)
        {
                
            udata.Add("I[" + item.Key.ToString() + "]", item.Value.ToString());
        }
        
        WWW www = SimpleWWW.ConnWWW.url("/game/outgame", udata);
        
        yield return www;
        // On a network error or an empty body, the reconnect UI is shown and nothing stored is
        // changed, so dieReconnect can send the same data again.
        if (www.error != null || www.text == string.Empty) {

            UiReconnect.SetActive(true);
            yield break;
        }
        
        var data = SimpleJSON.JSON.Parse(www.text);
        
        // data[0] is the result code; only 1 applies the reply. data[1] is read by index: 0 Cash,
        // 1 Gold, 2 ActionPoint, 3 ActionPointDate, 4 level, 5 Exp, 7 inventory.
        switch (data[0].AsInt)
        {

            case 1:
                
                dataSystem.clearGameInven();
                dataSystem.setUserStats("Cash", data[1][0].Value);
                dataSystem.setUserStats("Gold", data[1][1].Value);
                dataSystem.setUserStats("ActionPoint", data[1][2].Value);
                dataSystem.setUserStats("ActionPointDate", data[1][3].Value);
                dataSystem.chkActionDate = (int)Time.time;

                // The stored inventory is replaced only when index 7 is an object; its keys and
                // values must parse as ints.
                if (data[1][7].AsObject != null) {

                    dataSystem.clearInven();

                    // inventory.
                    foreach(System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode> item in data[1][7].AsObject)
                    {

                        dataSystem.setInven(int.Parse(item.Key), int.Parse(item.Value));
                    }
                }

                dataSystem.setCharStats("Exp", data[1][5].Value);

                PanelGameover.SetActive(true);

                // The level is raised only when the server level is higher, and only then does the
                // level-up effect play.
                if (int.Parse(dataSystem.getCharStats("Level")) < data[1][4].AsInt) {

                    dataSystem.setCharStats("Level", data[1][4].Value);
                    PanelGameover.GetComponent < gameoverControl > ().effLevelup();
                }

                // The sent S value is compared as an int with the stored Score; a higher value is
                // stored and plays effBest.
                if (int.Parse(dataSystem.getUserStats("Score")) < int.Parse(udata["S"].ToString())) {

                    dataSystem.setUserStats("Score", udata["S"].ToString());
                    PanelGameover.GetComponent < gameoverControl > ().effBest();

                    dataSystem.dataRankingWorld = null;
                    dataSystem.dataRankingFacebook = null;
                }

                // ranking reset.
                dataSystem.dataRankingWorld = null;
                dataSystem.dataRankingFacebook = null;

                // save total stats.
                if (int.Parse(dataSystem.getPlayInfo("BESTWAVE")) < dataSystem.getStage()) {
                    
                    dataSystem.setPlayInfo("BESTWAVE", dataSystem.getStage().ToString());
                }
                if (int.Parse(dataSystem.getPlayInfo("BESTSCORE")) < (dataSystem.getAcquiredScore() + (int)Mathf.Ceil(dataSystem.metInTime))) {

                    dataSystem.setPlayInfo("BESTSCORE", (dataSystem.getAcquiredScore() + (int)Mathf.Ceil(dataSystem.metInTime)).ToString());
                }
                if (int.Parse(dataSystem.getPlayInfo("BESTGAINGOLD")) < int.Parse(udata["G"].ToString())) {
                    
                    dataSystem.setPlayInfo("BESTGAINGOLD", udata["G"].ToString());
                }
                // PLAYGAME adds one; PLAYTIME adds whole seconds since Awake (e.g. 93.7 adds 93);
                // PLAYGAINGOLD adds this run's gold; DESTROYMETEOR adds dropCount from the
                // creature container.
                dataSystem.setPlayInfo("PLAYGAME", (int.Parse(dataSystem.getPlayInfo("PLAYGAME")) + 1).ToString());
                dataSystem.setPlayInfo("PLAYTIME", (int.Parse(dataSystem.getPlayInfo("PLAYTIME")) + (int)Mathf.Floor(Time.time - runTime)).ToString());
                dataSystem.setPlayInfo("PLAYGAINGOLD", (int.Parse(dataSystem.getPlayInfo("PLAYGAINGOLD")) + int.Parse(udata["G"].ToString())).ToString());
                dataSystem.setPlayInfo("DESTROYMETEOR", (int.Parse(dataSystem.getPlayInfo("DESTROYMETEOR")) + GameObject.Find("UI Root/Camera/Anchor/GamePanel/UI/Creature").GetComponent < creatureControl > ().dropCount).ToString());
                break;

            default:

                // Any result code other than 1 shows the reconnect UI, so dieReconnect can repeat
                // the request.
                UiReconnect.SetActive(true);
                break;
        }
        
    }
    
    public void runQuit() {

        Application.Quit();
    }

}
