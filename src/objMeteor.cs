/*
 * Drives one meteor: it moves diagonally, bounces off walls and blocks, and takes missile damage.
 * On death it scores, asks for an item drop and splits into smaller meteors. Nothing moves or
 * collides until checkStart sets inStatus, and destroyObject clears it again so the death sequence
 * runs once. Contacts go through triggerObject, so each collider is acted on once when it first
 * overlaps and again only after OnTriggerExit removes it. Other objects act on a meteor through
 * setDirect, setDestroy, addTriggerObject and itemDestroy, and checkMove plays the
 * fade-and-teleport in shadowObject.
 */
using UnityEngine;
using System;

public class objMeteor : MonoBehaviour
{
	public float FullHP = 100; //최대 체력

    public int defScore = 0;                   // currency: 운석을 격파했을 때 획득하는 점수.
    public int defExp = 0;                     // currency: 운석을 격파했을 때 획득하는 경험치.
    public int divisionCount = 2;              // count: 운석을 격파했을 때 분할되는 수.

    /// <summary>
    /// Each is -1 or 1 once Start runs; a value left at 0 makes Start pick a random sign.
    /// </summary>
    public int horDirect = 0;                  // 운석의 좌표가 가로로 이동하는 방향.(-1,1)
    public int verDirect = 0;                  // 운석의 좌표가 세로로 이동하는 방향.(-1,1)
    /// <summary>
    /// Spin about z in degrees per second, applied each physics step by checkAngle.
    /// </summary>
    private float angleRate = 0;                // 운석의 방향.
    private float NowHP;				        // currency: 현재 체력

    private float horSpeed = 1000;              // 운석의 가로 이동 속도.
    private float verSpeed = 1000;              // 운석의 세로 이동 속도.
    private float SizeX;                        // 운석의 가로 크기.
    private float SizeY;                        // 운석의 세로 크기.

    private string SpriteName;                  // 운석의 이미지 명.
    private UISprite thisSprite;			    // This UISprite

    private bool inStatus;                      // 현재 상태 표시.

    private System.Collections.ArrayList triggerObject = new System.Collections.ArrayList();    // 운석은 여러가지 블록에 충돌하므로 각 블록별 한번만 충돌처리 한다.

	void Start ()
	{
        thisSprite = GetComponent<UISprite>();
        thisSprite.depth = 2;
        thisSprite.enabled = true;

		NowHP = FullHP;
        // Random.Range(-2, 2) on ints returns -2 to 1, so -1 and 1 are equally likely.
        horDirect = (horDirect == 0) ? ((UnityEngine.Random.Range(-2, 2) < 0)? -1: 1) : horDirect;
        verDirect = (verDirect == 0) ? ((UnityEngine.Random.Range(-2, 2) < 0) ? -1 : 1) : verDirect;
        // Integer Range gives -100 to 99, so the meteor spins either way at up to about 100
        // degrees per second.
        angleRate = UnityEngine.Random.Range(-100, 100);
        SizeX = thisSprite.width;
        SizeY = thisSprite.height;
        SpriteName = thisSprite.spriteName;
        // Drops the last character of the sprite name, the damage-stage digit, so the missile case
        // can append 1 to 4; the sprite name must end in that digit.
        SpriteName = SpriteName.Substring(0, SpriteName.Length - 1);
	}

	void FixedUpdate()
	{
        if (dataSystem.getStatus() && inStatus)
        {
            // If x passes half the screen width less SizeX/2.5, the meteor is snapped back inside.
            // With width 720 and SizeX 100 the limit is 320, and the meteor is placed at ±300 (360
            // - 50 - 10).
            if (UnityEngine.Mathf.Abs(dataSystem.getWidth() / 2 - (SizeX / 2.5f)) < Mathf.Abs(transform.localPosition.x)) {
                transform.localPosition = new Vector3(((dataSystem.getWidth() / 2) - (SizeX / 2) - 10) * ((transform.localPosition.x > 0) ? 1 : -1), transform.localPosition.y, transform.localPosition.z);
            }

            // Same clamp vertically, but the lower limit and lower snap position are scaled by
            // dataSystem.creatureActivity[2] instead of being mirrored with -1.
            if (transform.localPosition.y < ((dataSystem.getHeight() / 2) - (SizeY / 2.5f)) * dataSystem.creatureActivity[2] || (dataSystem.getHeight() / 2) - (SizeY / 2.5f) < transform.localPosition.y)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, ((dataSystem.getHeight() / 2) - (SizeY / 2) - 10) * ((transform.localPosition.y > 0) ? 1 : dataSystem.creatureActivity[2]), transform.localPosition.z);
            }

            // Each physics step moves by the base speed 1000 times getMeteorSpeed on each axis, so
            // a factor of 0.005 gives 5 units per step in x and in y.
            transform.localPosition = new Vector3(transform.localPosition.x + (horSpeed * dataSystem.getMeteorSpeed()) * horDirect, transform.localPosition.y + (verSpeed * dataSystem.getMeteorSpeed()) * verDirect, transform.localPosition.z);
            checkAngle();
           
            // Catches deaths not caused by a missile, such as itemDestroy. destroyObject clears
            // inStatus before its first yield, so this fires once.
            if(NowHP <= 0) {
                hitEffect(gameObject);
                StartCoroutine("destroyObject", this.collider);
            }
        }
	}

    /// <summary>
    /// Activates the meteor: removes its fade-in tween and makes the collider a trigger so
    /// OnTriggerStay starts handling contacts.
    /// </summary>
    public void checkStart() {
        inStatus = true;
        Destroy(GetComponent<TweenAlpha>());
        GetComponent<SphereCollider>().isTrigger = true;
    }
    public void checkMove(){
		StartCoroutine ("shadowObject");
	}

    // 운석의 방향 처리 함수.
    private void checkAngle()
    {
        // No spin while meteor speed is effectively zero, so meteors stop turning whenever
        // movement is frozen.
        if (dataSystem.getMeteorSpeed() > 0.00001f)
        {
            rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler(new Vector3(0, 0, angleRate) * Time.deltaTime));	
        }
    }

    // 운석의 접촉물 방향 반전 처리 함수.
    public void setDirect()
    {
        horDirect *= -1;
        verDirect *= -1;
    }

    /// <summary>
    /// Kills the meteor at once regardless of HP, passing its own collider so split pieces are
    /// placed relative to itself.
    /// </summary>
    public void setDestroy()
    {
        hitEffect(gameObject);
        StartCoroutine("destroyObject", collider);
    }
    
    // 격파 이펙트
    private void hitEffect(GameObject hit)
    {
        GameObject instHit = NGUITools.AddChild(transform.parent.gameObject, (GameObject)Resources.Load("Effects/dmgDestroy"));
        instHit.name = instHit.name.Replace("(Clone)", string.Empty);
        instHit.transform.localPosition = transform.localPosition;
        // Effect scale grows with meteor size: 100 by 100 gives 1.0, and 50 by 50 gives 0.75.
        instHit.transform.localScale = new Vector3(0.5f + SizeX/200, 0.5f + SizeY/200, 1);
        // 운석과 충돌한 오브젝트의 위치에 따른 이펙트 가로 좌표 변경. (왼쪽/오른쪽)
        instHit.transform.localPosition = new Vector3(hit.transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// OnTriggerStay fires every frame while overlapping, so each branch first asks checkObject to
    /// act only once per contact.
    /// </summary>
    private void OnTriggerStay(Collider hit)
    {
        if (inStatus)
        {
            switch (hit.gameObject.tag)
            {
                case "Structure":
                    if (checkObject(hit.gameObject))
                    {
                        triggerObject.Add(hit.gameObject);
                        switch (hit.gameObject.name)
                        {
                            case "WallLeft":
                            case "WallRight":
                                // Walls flip only the horizontal direction, while ceiling and
                                // floor flip only the vertical.
                                horDirect *= -1;
                                break;
                            case "Ceiling":
                            case "Floor":
                                verDirect *= -1;
                                break;
                        }
                    }
                    break;

                case "Missile":
                    if (checkObject(hit.gameObject))
                    {
                        triggerObject.Add(hit.gameObject);

                        hitEffect(hit.gameObject);
                        // Damage comes from dataSystem.getCharDamage, and HPRate picks the sprite
                        // stage: FullHP 100 hit for 30 leaves 70 percent and suffix 3. Below 25
                        // percent the sprite keeps its last stage.
                        NowHP -= dataSystem.getCharDamage();
                        float HPRate = (NowHP / FullHP) * 100;
                        if (HPRate >= 100)
                            thisSprite.spriteName = SpriteName + "1";
                        else if (HPRate >= 75 && HPRate < 100)
                            thisSprite.spriteName = SpriteName + "2";
                        else if (HPRate >= 50 && HPRate < 75)
                            thisSprite.spriteName = SpriteName + "3";
                        else if (HPRate >= 25 && HPRate < 50)
                            thisSprite.spriteName = SpriteName + "4";
                        
                        // A missile kill passes the missile's collider so split pieces fly away
                        // from it; a surviving meteor is pushed horizontally away from the
                        // missile.
                        if (NowHP <= 0)
                            StartCoroutine("destroyObject", hit);
                        else horDirect = (hit.transform.localPosition.x < transform.localPosition.x) ? 1 : -1;
                    }
                    break;

                case "Block":
                    if (checkObject(hit.gameObject))
                    {
                        triggerObject.Add(hit.gameObject);

                        // A moving block that travels against the meteor on an axis has that axis
                        // reversed, so the two move apart.
                        if (hit.GetComponent<objBlock>().horDirect != 0)
                        {
                            if (horDirect != hit.GetComponent<objBlock>().horDirect)
                                hit.GetComponent<objBlock>().horDirect *= -1;
                        }
                        if (hit.GetComponent<objBlock>().verDirect != 0)
                        {
                            if (verDirect != hit.GetComponent<objBlock>().verDirect)
                                hit.GetComponent<objBlock>().verDirect *= -1;
                        }

                        // blkInfo[0] and blkInfo[1] are used as the block's width and height
                        // around its centre. If the meteor centre lies within the block's
                        // horizontal span, the hit counts as top or bottom and vertical direction
                        // flips; if the centre is also inside the vertical span, horizontal flips
                        // too.
                        float[] blkInfo = hit.GetComponent<objBlock>().getInfo();
                        // horizon side hit (left, right)
                        if (hit.transform.localPosition.x - blkInfo[0] / 2 <= transform.localPosition.x && transform.localPosition.x <= hit.transform.localPosition.x + blkInfo[0] / 2)
                        {
                            //vertical side hit (up, down)
                            if (hit.transform.localPosition.y - blkInfo[1] / 2 <= transform.localPosition.y)
                            {		// up hit
                                if (transform.localPosition.y < hit.transform.localPosition.y + blkInfo[1] / 2)
                                {	// down hit
                                    horDirect *= -1;
                                }
                            }
                            verDirect *= -1;
                        }
                        else
                        {
                            // If the centre is beside the block, directions are forced away from
                            // it instead of flipped, so repeated contacts cannot turn the meteor
                            // back in. A meteor above gets a positive verDirect, and one to the
                            // left gets a negative horDirect.
                            if (transform.localPosition.y > hit.transform.localPosition.y + blkInfo[1] / 2)
                            {
                                if (verDirect < 0)
                                    verDirect *= -1;
                            }
                            else if (transform.localPosition.y < (hit.transform.localPosition.y - blkInfo[1] / 2) && verDirect > 0)
                                verDirect *= -1;

                            if (transform.localPosition.x < (hit.transform.localPosition.x - blkInfo[0] / 2))
                            {
                                if (horDirect > 0)
                                    horDirect *= -1;
                            }
                            else if (transform.localPosition.x > (hit.transform.localPosition.x + blkInfo[0] / 2) && horDirect < 0)
                                horDirect *= -1;
                        }
                    }
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider hit)
    {
        if (triggerObject.Count > 0)
        {
            // The break right after Remove is needed, because continuing to enumerate an ArrayList
            // after changing it throws.
            foreach (GameObject tempObj in triggerObject)
            {
                if (tempObj == hit.gameObject)
                {
                    triggerObject.Remove(tempObj);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lets other objects mark a collider as already handled, so this meteor ignores it until
    /// OnTriggerExit; an object already in the list is not added twice.
    /// </summary>
    public void addTriggerObject(GameObject hit)
    {
        int chkCount = 0;
        if (triggerObject.Count > 0)
        {
            foreach (GameObject tempObj in triggerObject)
            {
                if (tempObj == hit.gameObject)
                {
                    chkCount++;
                    break;
                }
            }
        }
        if (chkCount == 0)
            triggerObject.Add(hit.gameObject);
    }

    private void clearTriggerObject()
    {
        if (triggerObject.Count > 0)
            triggerObject.Clear();
    }

    /// <summary>
    /// Clears inStatus first so movement, collisions and the HP check stop. Then it reports the
    /// kill, awards score and experience, asks for an item drop, spawns split pieces and removes
    /// the object after 0.5 seconds.
    /// </summary>
    private System.Collections.IEnumerator destroyObject(Collider hit)
    {
        inStatus = false;		//check destroy

        GameObject.Find("UI Root/Camera/Anchor/GamePanel/UI/Creature").GetComponent<creatureControl>().addDestroyMeteorCount();
        // Score is defScore plus the rounded height-dependent bonus from getBonusScore; the label
        // shows that value followed by " x2" when getDoubleScore is true.
        int gainScore = (int)(defScore + UnityEngine.Mathf.Round(dataSystem.getBonusScore(this.transform.localPosition.y)));
        dataSystem.setAcquiredScore(gainScore);

        GameObject instScore = NGUITools.AddChild(transform.parent.gameObject, (GameObject)Resources.Load("Creatures/Effects/ScoreLabel"));
        instScore.transform.localPosition = transform.localPosition;
        instScore.GetComponent<UILabel>().text = gainScore.ToString() + ((dataSystem.getDoubleScore()) ? " x2":string.Empty);

        dataSystem.setAcquiredExperience(defExp);

        // making item
        dataSystem.getItem(transform.localPosition.x, transform.localPosition.y);

        // Meteors wider than 50 split. The prefab name is this object's name with its last digit
        // lowered by one, so a name ending in 3 loads the one ending in 2 from Creatures/Meteor/;
        // the name must end in a single digit.
        if (thisSprite.width > 50)
        {
            string objName = this.name.Substring(0, this.name.Length - 1);
            objName += (int.Parse(this.name.Substring(objName.Length, 1)) - 1).ToString();

            GameObject obj = (GameObject)Resources.Load("Creatures/Meteor/" + objName);

            for (int i = 1; i <= divisionCount; i++)
            {
                GameObject instObject = NGUITools.AddChild(transform.parent.gameObject, obj);
                instObject.name = instObject.name.Replace("(Clone)", string.Empty);

                // itemDestroy sets NowHP to -10000, and passing FullHP -10000 on makes the pieces
                // start dead, so once active they split again until the pieces are 50 wide or
                // less.
                if (NowHP <= -10000)
                    instObject.GetComponent<objMeteor>().FullHP = -10000;
                // Pieces head away from the hit object and are placed half their own width to that
                // side. An extra random -2 to 9 is added in x, and y varies up to 25 either way.
                instObject.GetComponent<objMeteor>().horDirect = (hit.transform.localPosition.x < transform.localPosition.x) ? 1 : -1;
                instObject.transform.localPosition = new Vector3(transform.localPosition.x + UnityEngine.Random.Range(-2, 10) + ((hit.transform.localPosition.x < transform.localPosition.x) ? 1 : -1) * ((instObject.GetComponent<UISprite>().width) / 2), UnityEngine.Random.Range(transform.localPosition.y - 25, transform.localPosition.y + 25), transform.localPosition.z);
            }
        }

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Fades the meteor out and back in over one second. At the 0.5-second midpoint, when it is
    /// invisible, it reverses both directions and jumps to the Hole_White object's position. Its
    /// collider is not a trigger for that second and becomes one again at the end.
    /// </summary>
    private System.Collections.IEnumerator shadowObject()
    {
        GetComponent<SphereCollider>().isTrigger = false;

        // invisible time
        GameObject whiteObj = GameObject.Find("Hole_White");
        TweenAlpha tt = gameObject.AddComponent<TweenAlpha>();
        tt.from = 0f;
        tt.to = 1f;
        // Alpha goes 1 to 0 and back to 1 over 1 s; the move at 0.5 s happens at the lowest
        // alpha.
        tt.animationCurve = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.5f, 0.0f), new Keyframe(1.0f, 1.0f));
        tt.duration = 1.0f;
        tt.Play();

        yield return new WaitForSeconds(0.5f);
        horDirect *= -1;
        verDirect *= -1;
        gameObject.transform.localPosition = new Vector3(whiteObj.transform.localPosition.x, whiteObj.transform.localPosition.y, 0);
        // With sound on, disabling and re-enabling the hole's AudioSource restarts it if it is set
        // to play on awake.
        if (int.Parse(dataSystem.getOption("SOUND")) == 1)
        {
            whiteObj.GetComponent<AudioSource>().enabled = false;
            whiteObj.GetComponent<AudioSource>().enabled = true;
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(tt);
        GetComponent<SphereCollider>().isTrigger = true;
    }

    // 중첩 트리거 처리 함수.
    private bool checkObject(GameObject n)
    {
        // Returns false as soon as the object is found in triggerObject, and true for an empty
        // list.
        if (triggerObject.Count > 0)
        {
            foreach (GameObject tempObj in triggerObject)
            {
                if (tempObj == n)
                    return false;
            }
        }
        return true;
    }

    public void itemDestroy()
    {
        // Any value at or below zero kills the meteor on its next active FixedUpdate; -10000 is
        // also the value destroyObject checks to make the split pieces die too.
        NowHP = -10000;
    }
}
