/*
 * Spawns each stage's creatures and advances stages. Update acts only after checkStart sets
 * inStatus; each frame it checks the timer and starts checkCreature. Once the meteor time has
 * passed or no Meteor-tagged object is left, checkCreature raises the stage and reads that stage's
 * rows through checkStage. It then clears old objects with resetStage and spawns meteors, blocks,
 * holes and the comet count. Comets come in separate waves from checkComet, and arrComet being
 * non-empty holds back another wave.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class creatureControl : MonoBehaviour {
	private GameObject instParent;

	/// <summary>
	/// Raised by addDestroyMeteorCount; reset only in Start.
	/// </summary>
	public int dropCount;
	/// <summary>
	/// Number of comet draws per wave, taken from the stage's Comet row; zero stops new waves.
	/// </summary>
	private int inComet;
	/// <summary>
	/// Non-empty while a wave is pending or running; Update adds a marker before starting
	/// checkComet so a second wave cannot start meanwhile.
	/// </summary>
	private ArrayList arrComet = new ArrayList();
	/// <summary>
	/// Shuffled random block positions, rebuilt when empty and cleared on each stage change so each
	/// stage gets a fresh layout.
	/// </summary>
	private ArrayList blockFlow = new ArrayList();
	/// <summary>
	/// Gate for Update: false until checkStart, and false while checkCreature rebuilds a stage so
	/// no second rebuild begins.
	/// </summary>
	private bool inStatus;

	void Start () {
		dropCount = 0;
		instParent = GameObject.Find("GamePanel/UI/Creature");
	}
	
	// Update is called once per frame
	void Update () {
		if(dataSystem.getStatus() && inStatus) {
			dataAction.checkTimer();
			if(inStatus) {
				// Started every frame; each run ends at once unless the stage condition holds.
				StartCoroutine("checkCreature");
			}
			// Random.Range(0, balance) < rate * balance * stage gives odds of about rate * stage
			// per frame, e.g. rate 0.001 at stage 3 is 0.3%, certain once the product reaches 1.
			if(arrComet.Count <= 0 && inComet > 0 && UnityEngine.Random.Range(0.0f,dataSystem.cometDropBalance) < dataSystem.cometDropRate * dataSystem.cometDropBalance * dataSystem.getStage()) {
				arrComet.Add(true);
				StartCoroutine("checkComet");
			}
		}
	}

	IEnumerator checkCreature() {
		if ( Time.time > dataSystem.metTime || GameObject.FindGameObjectsWithTag("Meteor").Length <= 0 ) {
			// Keeps Update from starting another rebuild until this one sets it back at the end.
			inStatus = false;
			// Positive when meteors were cleared early (metTime 30, now 25 gives 5), zero or
			// negative when time ran out; it is passed to addMeteorTime after setMeteorTime.
			float addTime = dataSystem.metTime - Time.time;
			dataSystem.setMeteorTime();
			dataSystem.addMeteorTime(addTime);
			dataSystem.setStage(dataSystem.getStage() + 1);

			GameObject objText = NGUITools.AddChild(instParent, Resources.Load("Effects/grpTextStage") as GameObject);
			objText.transform.localPosition = new Vector3( 100, 120, 0);

			Hashtable stageData = checkStage();
			// Old objects stay for half a second after the stage text appears, then resetStage
			// removes them.
			yield return new WaitForSeconds(0.5f);
			// A stage with no rows keeps the previous stage's objects and comet count.
			if(stageData.Count > 0) {
				resetStage();			
				foreach( string key in stageData.Keys) {
					switch( key ) {
						case "Meteor":
							foreach (ArrayList mdata in stageData[key] as ArrayList) {
						   		// Meteor row fields: 1 shape, 2 level, 3 size, 4 count; together
						   		// they name the prefab.
						   		setMeteor(mdata[1].ToString(),mdata[2].ToString(),mdata[3].ToString(),mdata[4].ToString());
						    }
						    break;
						case "Block":
							Hashtable bdata = stageData[key] as Hashtable;
							// Each direction key lists one type per block; the list size and the
							// block's index choose its slot.
							foreach (string bkey in bdata.Keys) {
						   		ArrayList tmpdata = bdata[bkey] as ArrayList;
						   		int bCnt = 0;
						    	foreach (string blocktype in (bdata[bkey] as ArrayList)) {
						    		setBlock(blocktype,bkey,tmpdata.Count,bCnt);
						    		bCnt = bCnt + 1;
						    	}
						    }
							break;	
						case "Hole":
							foreach (ArrayList stage in stageData[key] as ArrayList) {
						 		setHole();
						 	}
							break;
						case "Comet":
							foreach (ArrayList cdata in stageData[key] as ArrayList) {
						   		// Each Comet row overwrites inComet, so the last row wins.
						   		inComet = int.Parse(cdata[1].ToString());
						    }
							break;
					}
				}
			}
			inStatus = true;
		}
	}

	/// <summary>
	/// Groups stage rows by field 0. Block rows map direction (field 2) to a list with type (field
	/// 1) repeated field 3 times, e.g. Block, T, Horizontal, 2 adds T twice under Horizontal. Other
	/// kinds keep whole rows in a list.
	/// </summary>
	Hashtable checkStage() {
		Hashtable stageData = new Hashtable();;

		ArrayList data = dataSystem.getStageStats(dataSystem.getStage());
		
		foreach (ArrayList stage in data) {
	    	switch(stage[0].ToString()) {
	    		case "Block":
	    			if(!stageData.ContainsKey(stage[0].ToString())) stageData.Add(stage[0].ToString(),new Hashtable());
	    			Hashtable bdata = stageData[stage[0].ToString()] as Hashtable;
	    			if(!bdata.ContainsKey(stage[2].ToString())) bdata.Add(stage[2].ToString(),new ArrayList());
	    			ArrayList bStage = bdata[stage[2].ToString()] as ArrayList;
	    			for ( int i = 0; i < int.Parse(stage[3].ToString()); i++){
	    				bStage.Add(stage[1].ToString());
	    			}
	    			break;
	    		default:
	    		if(!stageData.ContainsKey(stage[0].ToString())) stageData.Add(stage[0].ToString(),new ArrayList());
	    		ArrayList cdata = stageData[stage[0].ToString()] as ArrayList;
	    		cdata.Add(stage);
	    			break;
	    	}
    	}      	    
		
		return stageData;
	}

	void resetStage() {
		//Remove
		blockFlow.Clear();
		dropResource("Block");
		dropResource("Hole");
		// Missiles are removed only when no meteor is left, so a timed-out stage keeps them.
		if(GameObject.FindGameObjectsWithTag("Meteor").Length <= 0) dropResource("Missile");
		inComet = 0;
		// Stopping the wave and clearing arrComet lets the new stage roll for comets again.
		StopCoroutine("checkComet");
		arrComet.Clear();
		dropResource("Comet");
    }
    
	void setMeteor(string _shape, string _level, string _size, string _count) {
    	GameObject objCreature = Resources.Load("Creatures/Meteor/Meteor_" + _shape + "_" + _level + "_" + _size) as GameObject;
    	// Spawn area is the half-width scaled by metHorSpot, inset by half the sprite size; e.g.
    	// width 900, spots 0.8, sprite 100 gives x from -310 to 310.
    	float xMinPot = - ( dataSystem.getWidth() / 2 * dataSystem.metHorSpot[0] - Mathf.Abs(objCreature.GetComponent<UISprite>().width / 2 ) );
    	float xMaxPot = ( dataSystem.getWidth() / 2 * dataSystem.metHorSpot[1] ) - Mathf.Abs(objCreature.GetComponent<UISprite>().width / 2 );

    	float yMinPot = - ( dataSystem.getHeight() / 2 * dataSystem.metVerSpot[0] - Mathf.Abs( objCreature.GetComponent<UISprite>().height / 2 ) );
    	float yMaxPot = ( dataSystem.getHeight() / 2 * dataSystem.metVerSpot[1] ) - Mathf.Abs(objCreature.GetComponent<UISprite>().height / 2 );

    	if(int.Parse(_count) > 0) {
    		for ( int i = 0; i < int.Parse(_count); i++ ) {
		    	GameObject instObj = NGUITools.AddChild(instParent, objCreature);
		    	// Dropping the (Clone) suffix gives instances the prefab's name.
		    	instObj.name = instObj.name.Replace("(Clone)", string.Empty);
		    	instObj.GetComponent<UISprite>().depth = 1;
					instObj.transform.localPosition = new Vector3(UnityEngine.Random.Range(xMinPot, xMaxPot), UnityEngine.Random.Range(yMinPot, yMaxPot), objCreature.transform.position.z);	
			}
		}
    }

    /// <summary>
    /// Horizontal blocks get a random left or right direction and a row slot, vertical ones an up
    /// or down direction and a column slot, any other key a shuffled random point.
    /// </summary>
    void setBlock(string _type, string _direct, int _count, int _i) {
    	GameObject objCreature = Resources.Load("Creatures/Block/Block_" + _type) as GameObject;
		if(_count > 0) {
	    	GameObject instObj = NGUITools.AddChild(instParent, objCreature);
	    	instObj.name = instObj.name.Replace("(Clone)", string.Empty);
	    	float[] bPos;
	    	switch(_direct) {
	    		case "Horizontal":
	    			instObj.GetComponent<objBlock>().horDirect = ( UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1 );
			    	bPos = checkBlockHorizontal(_count,_i);
	    			break;
	    		case "Vertical":
	    			instObj.GetComponent<objBlock>().verDirect = ( UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1 );
			    	bPos = checkBlockVertical(_count,_i);
	    			break;
	    		default:
	    			bPos = checkBlockRandom(_count,_i);
	    			break;
	    	}
	    	instObj.transform.localPosition = new Vector3(bPos[0],bPos[1],instObj.transform.localPosition.z);
    	}
    }

    float[] checkBlockHorizontal(int n, int m) {
    	// Index is capped at 3, so with more than four blocks the extras share the fourth slot.
    	m = m > 3 ? 3 : m;
    	// Rows as fractions of the half-height from the top down; e.g. n = 2, m = 1 gives y = 0.45
    	// * height / 2, x = 0.
    	float[] slots = (n == 1) ? new float[]{0.75f} : ((n == 2) ? new float[]{0.75f,0.45f} : ((n == 3) ? new float[]{0.75f,0.45f,0.15f} : new float[]{0.75f,0.45f,0.15f,-0.15f}));
    	return new float[]{0, slots[m] * ( dataSystem.getHeight() / 2 ) };
    }

    float[] checkBlockVertical(int n, int m) {
    	m = m > 3 ? 3 : m;
    	// Columns as fractions of the half-width; n = 3 gives centre, left, right.
    	float[] slots = (n == 1) ? new float[]{0.0f} : ((n == 2) ? new float[]{-0.75f,0.75f} : ((n == 3) ? new float[]{0,-0.75f,0.75f} : new float[]{-0.25f,0.25f,-0.75f,0.75f}));
    	return new float[]{ slots[m] * ( dataSystem.getWidth() / 2 ),0};
    }

    /// <summary>
    /// Builds 16 jittered points on a 4 by 4 grid and shuffles them once per layout; _i is valid
    /// from 0 to 15.
    /// </summary>
    float[] checkBlockRandom(int _count, int _i) {
    	if(blockFlow.Count <= 0) {
    		blockFlow = new ArrayList();
    		float[] xpot = new float[]{-300,-150,150,300};
    		float[] ypot = new float[]{180,120,60,-60};
    		for ( int i = 0; i < xpot.Length; i++) {
    			for ( int j = 0; j < ypot.Length; j++) {
					blockFlow.Add(new float[]{ xpot[i] + UnityEngine.Random.Range(-25,25),ypot[j] + UnityEngine.Random.Range(-15,15) });
				}
			}
			for ( int i = 0; i < blockFlow.Count; i++) {
				float[] tmp = (blockFlow[i] as float[]);
				int rnd = UnityEngine.Random.Range(0,blockFlow.Count - 1);
				blockFlow[i] = blockFlow[rnd];
				blockFlow[rnd] = tmp;
			}
		}
		return blockFlow[_i] as float[];
    }
    
    void setHole() {
    	float xPos = ( dataSystem.getWidth() / 2 * UnityEngine.Random.Range(dataSystem.holeSpotHorizontal[0],dataSystem.holeSpotHorizontal[1]) );
    	// A random sign puts the white hole on either side.
    	xPos = xPos * ( UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1 );
    	
    	GameObject objWhite = Resources.Load("Creatures/Hole/Hole_White") as GameObject;
    	GameObject instObj = NGUITools.AddChild(instParent, objWhite);
    	instObj.name = instObj.name.Replace("(Clone)", string.Empty);
			instObj.transform.localPosition = new Vector3(xPos, ( dataSystem.getHeight() / 2 ) * UnityEngine.Random.Range(dataSystem.holeSpotVertical[0],dataSystem.holeSpotVertical[1]), instObj.transform.localPosition.z);

    	GameObject objBlack = Resources.Load("Creatures/Hole/Hole_Black") as GameObject;
    	instObj = NGUITools.AddChild(instParent, objBlack);
    	instObj.name = instObj.name.Replace("(Clone)", string.Empty);
			// The black hole uses -xPos, so the pair sits mirrored on opposite sides, each at its
			// own random height.
			instObj.transform.localPosition = new Vector3(-xPos, ( dataSystem.getHeight() / 2 ) * UnityEngine.Random.Range(dataSystem.holeSpotVertical[0],dataSystem.holeSpotVertical[1]), instObj.transform.localPosition.z);    	
    }

	void setComet() {
    	GameObject objCreature = Resources.Load("Creatures/Comet/Comet") as GameObject;
    	GameObject instObj = NGUITools.AddChild(instParent, objCreature);
    	instObj.name = instObj.name.Replace("(Clone)", string.Empty);
			// Random x within the scaled half-width, 10 units below the top edge.
			instObj.transform.localPosition = new Vector3(UnityEngine.Random.Range(-( dataSystem.getWidth() / 2 * dataSystem.cometSpotReviseValue ), ( dataSystem.getWidth() / 2 * dataSystem.cometSpotReviseValue )), ( dataSystem.getHeight() / 2 - 10 ), 0);	
			arrComet.Add(instObj);
    }

	IEnumerator checkComet() {
		// Each of inComet draws spawns a comet with 50% chance after a 0.01 to 0.05 s delay.
		for(int i = 1; i <= inComet; i++) {
			if(UnityEngine.Random.Range(0, 2) > 0) {
				yield return new WaitForSeconds(UnityEngine.Random.Range(1,6) * 0.01f);
				setComet();
			}
		}
		// Ten seconds after the last spawn arrComet empties, which lets Update roll for the next
		// wave.
		yield return new WaitForSeconds(10.0f);
		arrComet.Clear();
	}

    void dropResource(string n) {
    	// An empty tag is skipped.
    	if(n != string.Empty && GameObject.FindGameObjectsWithTag(n).Length > 0) {
    		foreach(GameObject creature in GameObject.FindGameObjectsWithTag(n)) 
    			Destroy( creature );
    	}
    }

    public void addDestroyMeteorCount() {
    	dropCount++;
    }

    /// <summary>
    /// Must run to begin play: resets items, meteor time and stage, then opens the Update gate.
    /// </summary>
    public void checkStart() {
		GameObject.Find("GamePanel/UI/Items").GetComponent<objGameItem>().checkStart();		
    	dataSystem.resetMeteorTime();
    	dataSystem.resetStage();
    	inStatus = true;
	}	
}
