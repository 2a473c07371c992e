using UnityEngine;
using System.Collections;

/// <summary>
/// Static item-effect dispatcher; dataTimer maps an action number to the absolute Time.time at
/// which its buff expires.
/// </summary>
public class dataAction : MonoBehaviour {
	private static Hashtable dataTimer = new Hashtable();
	private static float defBufftime = 10.0f;
	private static bool inStatus = true;
	
	// actionStats
	public static void runItemNumber(int n) {
		if(dataSystem.dataItemStats.Contains(n)) {
			Hashtable t = dataSystem.getItemRefStats(n);
			int aIdx1 = int.Parse(t["AppIdx1"].ToString());
			int aCount1 = int.Parse(t["AppCount1"].ToString());
			int aIdx2 = int.Parse(t["AppIdx2"].ToString());
			int aCount2 = int.Parse(t["AppCount2"].ToString());
			int aIdx3 = int.Parse(t["AppIdx3"].ToString());
			int aCount3 = int.Parse(t["AppCount3"].ToString());
			int caLevel = int.Parse(t["Level"].ToString());
			
			if(aIdx1 > 0 && aCount1 > 0) { runAction(aIdx1,aCount1,caLevel); }
			if(aIdx2 > 0 && aCount2 > 0) { runAction(aIdx2,aCount2,caLevel); }
			if(aIdx3 > 0 && aCount3 > 0) { runAction(aIdx3,aCount3,caLevel); }
		}
	}
	private static void runAction(int n,int i,int lv) {
		// Counts below one are raised to one so checkStats never yields zero for a positive-scaled
		// effect.
		i = (i <= 0) ? 1 : i;	// no zero
		switch(n) {
			case 1:	// action point up
				dataSystem.setActionPoint((int)checkStats(n,i,lv));
				break;
			case 2:	// gold up
				dataSystem.setAcquiredGold((int)checkStats(n,i,lv));
				break;
			case 3:	// speed down
				// Resets speed first so repeated pickups replace the slowdown instead of stacking
				// it.
				destroyAction(n);
				dataSystem.setMeteorSpeed(checkStats(n,i,lv));
				setTimer(n,defBufftime);
				break;
			case 4:	// buff time up
				dataSystem.addMeteorTime(checkStats(n,i,lv));
				break;
			case 5:	// character damage up
				// A levelled item resets the stat before setting it, so levels replace rather than
				// add.
				if(lv > 0) { dataSystem.resetCharDamage(); }
				dataSystem.setCharDamage(checkStats(n,i,lv));
				break;
			case 6:	// bullet range up
				if(lv > 0) { dataSystem.resetBulletLength(); }
				dataSystem.setBulletLength(checkStats(n,i,lv));
				break;
			case 7:	// bullet fast up
				if(lv > 0) { dataSystem.resetBulletChargeCount(); }
				dataSystem.setBulletChargeCount((int)checkStats(n,i,lv));
				break;
			case 8:	// bullet charging time down
				if(lv > 0) { dataSystem.resetBulletChargeTime(); }
				dataSystem.setBulletChargeTime(checkStats(n,i,lv));
				break;
			case 9:	// bullet add
				if(dataSystem.getBulletChargeCount() > dataSystem.getBullet()) {
					// Passes the shortfall, e.g. charge count 5 with 2 bullets gives 3.
					dataSystem.setBullet(dataSystem.getBulletChargeCount()-dataSystem.getBullet());	// recharge
				}
				break;
			
			// Circle 2
			case 10:	// barrier
				charShield();
				break;
			case 11:	// magnet
				dataSystem.setBufMagnet(true);
				setTimer(n,defBufftime);
				break;
			case 12:	// destroy
				destroyMeteorAll();
				break;
			case 13:	// double gold +
				dataSystem.setBufDoubleGold(true);
				// Level-0 items are temporary and get a timer; levelled ones stay on with no
				// expiry.
				if(lv == 0) {
					setTimer(n,defBufftime);
				}
				break;
			
			// Circle 3
			case 14:	// increase score
				dataSystem.setBufDoubleScore(true);
				if(lv == 0) {
					setTimer(n,defBufftime);
				}
				break;
			case 15:	// double effect
				dataSystem.setBufDoubleDamage(true);
				if(lv == 0) {
					setTimer(n,defBufftime);
				}
				break;
				
			// Circle 4
			case 16:	// resurrection
				break;
			case 17:	// shield up
				dataSystem.addShieldCount((int)checkStats(n,i,lv));
				break;
		}
	}
	
	// checkStats
	public static float checkStats(int n,int i,int lv) {
		float r = 0;
		switch(n) {
		case 1:	// action point up
		case 2:	// gold up
		case 3:	// speed down
		case 4:	// buff time up
		case 5:	// character damage up
		case 6:	// bullet range up
		case 7:	// bullet fast up
		case 11:	// magnet
		case 17:	// shield up
			r = 1 * i;
			break;
		case 8:	// bullet charging time down
			r = (float)(0.01*i);
			break;
		}
		return r;
	}
	
	// destroyAction
	private static void destroyAction(int n) {
		switch(n) {
			case 3:	// meteor speed
				dataSystem.resetMeteorSpeed();
				break;
			case 11:	// magnet destroy
				dataSystem.setBufMagnet(false);
				break;
			case 13:	// double gold
				dataSystem.setBufDoubleGold(false);
				break;
			case 14:	// double score
				dataSystem.setBufDoubleScore(false);
				break;
			case 15:	// double damage
				dataSystem.setBufDoubleDamage(false);
				break;
		}
	}
	
	// checkTimer
	public static void checkTimer() {
		// Re-entry guard so a nested call does not walk the table while it is being changed.
		if(inStatus) {
			inStatus = false;
			
			// Buffs switched on without a timer (abilities, levelled items) get a far-off expiry,
			// keeping them from being dropped.
			checkTimerException();
			
			if(dataTimer.Count > 0) {
				foreach (int key in dataTimer.Keys) {			
					if(!getTimer(key)) {
						// dropTimer removes from the table being enumerated, so the loop must
						// stop; at most one expired timer ends per call.
						dropTimer(key);
						break;
					}
				}
			}
			
			inStatus = true;
		}
	}
	private static void checkTimerException() {
		if(dataSystem.getMagnet() && !dataTimer.ContainsKey(11)){ setTimer(11, 99999f); }
		if(dataSystem.getDoubleGold() && !dataTimer.ContainsKey(13)){ setTimer(13, 99999f); }
		if(dataSystem.getDoubleScore() && !dataTimer.ContainsKey(14)){ setTimer(14, 99999f); }
		if(dataSystem.getDoubleDamage() && !dataTimer.ContainsKey(15)){ setTimer(15, 99999f); }
	}
	
	// getTimer
	public static bool getTimer(int n){
		if(dataTimer.ContainsKey(n)) {
			float t = float.Parse(dataTimer[n].ToString());
			
			if(t > Time.time) {
				return true;
			}else {
				return false;
			}
		}else {
			return false;
		}
	}
	
	// getTimerList
	public static Hashtable getTimerList() {
		return (dataTimer.Count > 0) ? dataTimer : new Hashtable();
	}
	
	// getTimerInt
	public static float getTimerInt(int n){
		if(dataTimer.Contains(n)) {
			float t = float.Parse(dataTimer[n].ToString());
			// Remaining seconds; negative once expired, 0 when no timer exists.
			return t - Time.time;
		}else {
			return 0;
		}
	}
	
	// setTimer
	public static void setTimer(int n,float t) {
		// Setting again restarts the duration from now rather than extending it.
		if(!dataTimer.Contains(n)) {
			dataTimer.Add(n,Time.time + t);
		}else {
			dataTimer[n] = Time.time + t;
		}
	}
	
	// dropTimer
	public static void dropTimer(int n) {
		if(dataTimer.Contains(n)) {
			dataTimer.Remove(n);
			// Ends the buff's effect together with its timer.
			destroyAction(n);
		}
	}
	
	// clearTimer
	public static void clearTimer() {
		// Each timed effect ends with its timer.
		foreach (int key in dataTimer.Keys) {
			destroyAction(key);
		}
		dataTimer.Clear();
	}
	
	// destroyMeteorAll
	public static void destroyMeteorAll() {
		GameObject[] mList = GameObject.FindGameObjectsWithTag("Meteor");
		foreach(GameObject m in mList) {
			// Every object tagged Meteor must carry objMeteor, or this throws.
			m.GetComponent<objMeteor>().itemDestroy();
		}
	}
	
	// charShield
	public static void charShield() {
		dataSystem.setBufShield(true);
		dataSystem.addShieldCount(1);
	}
}
