/*
 * Holds the game's shared state as static fields and gives get/set/reset helpers over them, with
 * no per-instance state. Player totals, inventories and character stats sit in Hashtables filled
 * from server JSON by the setOpen… loaders. Options and play records are kept as "key=value" lines
 * in local files through dataUtil. Most combat values have a base and a buff part that the getters
 * combine, and resetGameStats puts the per-run values back before a run. Item data must be loaded
 * before the drop-rate, grouping and inventory helpers that read it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class dataSystem : MonoBehaviour
{
	/// <summary>
	/// Each entry is "code:name"; checkCountry compares only the part before the colon.
	/// </summary>
	public static    string[] ServiceCountry = {
				"GO:Global", 
				"GB:UNITED KINGDOM", 
				"US:UNITED STATES", 
				"DE:GERMANY", 
				"RU:RUSSIA", 
				"FR:FRANCE", 
				"NL:NETHERLANDS", 
				"IT:ITALY", 
				"CA:CANADA", 
				"KR:KOREA", 
				"JP:JAPAN", 
				"CN:CHINA", 
				"ES:SPAIN", 
				"PT:PORTUGAL", 
				"AT:AUSTRIA", 
				"HU:HUNGARY", 
				"TR:TURKEY", 
				"AU:AUSTRALIA", 
				"BE:BELGIUM", 
				"BG:BULGARIA", 
				"CH:SWITZERLAND", 
				"CZ:CZECH REPUBLIC", 
				"NO:NORWAY", 
				"DK:DENMARK", 
				"SE:SWEDEN", 
				"FI:FINLAND", 
				"GR:GREECE", 
				"AR:ARGENTINA", 
				"BR:BRAZIL", 
				"HK:HONG KONG", 
				"ID:INDONESIA", 
				"IE:IRELAND", 
				"IL:ISRAEL", 
				"IN:INDIA", 
				"MX:MEXICO", 
				"MY:MALAYSIA", 
				"PH:PHILIPPINES", 
				"SG:SINGAPORE", 
				"TH:THAILAND"
		}; 

	public static string buildVersion = "1.0.1";

	public static int maxActionPoint = 5;
	public static int chkActionDate = 0;

	public static float chrDefSpeed = 20f;
	public static float chrBufSpeed = 0f;
	public static float chrBalSpeed = 0.001f;

	public static float chrDefDamage = 100f;
	public static float chrBufDamage = 0f;

	/// <summary>
	/// Flags come in two layers: the chr… flags are set from the character's ability in
	/// resetGameStats, the chrBuf… flags are set on their own, and each get… helper ORs the two.
	/// </summary>
	public static bool chrMagnet = false;
	public static bool chrShield = false;
	public static bool chrDoubleScore = false;
	public static bool chrDoubleDamage = false;
	public static bool chrDoubleGold = false;
	public static bool chrDoubleExp = false;

	public static bool chrBufMagnet = false;
	public static bool chrBufShield = false;
	public static bool chrBufDoubleScore = false;
	public static bool chrBufDoubleDamage = false;
	public static bool chrBufDoubleGold = false;
	public static bool chrBufDoubleExp = false;

	public static int chrCountShield = 0;

	/// <summary>
	/// usrInven maps item index to an int count that persists across runs, while usrGameInven holds
	/// the counts taken into the current run by takeGameInven.
	/// </summary>
	public static Hashtable usrInven = new Hashtable();
	public static Hashtable usrGameInven = new Hashtable();
	public static Hashtable usrStats = new Hashtable();
	public static Hashtable usrCharStats = new Hashtable();

	public static Hashtable playInfoStats = new Hashtable();
	public static string playInfoPath = "userinfo.dat";

	public static int gainBestScore = 0;
	public static int gainScore = 0;
	public static int gainGold = 0;
	public static int gainCombo = 0;
	public static int gainExp = 0;
	public static int gainStage = 0;

	/// <summary>
	/// Read by code outside this class; nothing here uses it.
	/// </summary>
	public static float[] creatureActivity = {-1f, 1f, -0.83f, 1f};

	public static float defChargeTime;
	public static float usrChargeTime;

	public static int bulDefCount = 2;			// 기본 탄소지량
	public static int bulBufCount = 0;			// 추가 탄소지량
	public static int bulIdleCount = 1;			// 대기중 탄약수
	public static float bulDefChargeTime = 3f;		// 기본 충전시간
	public static float bulBufChargeTime = 0f;		// 타입별 추가 충전속도
	public static float bulDefLength = 500;		// 기본 탄사거리
	public static float bulBufLength = 0;		// 타입별 추가 탄사거리
	public static float bulDefSpeed = 15f;		// 기본 탄환범위속도
	public static float bulBufSpeed = 0f;		// 타입별 추가 속도
	public static float bulBalSpeed = 1.1f;		// 속도밸런스
	public static float bulDefFireDelay = 0.3f;	// 기본 발사지연시간
	public static float bulBufFireDelay = 0f;		// 타입별 추가 발사지연시간

	public static float metRate = 20f;				// 운석 등장 기본 시간
	public static float metBufTime = 0f;			// 타입별 기본 시간
	public static float metTime = 0f;				// 운석 등장 시간 (계산변수값)
	public static float metInTime = 0f;
	public static float metStatusTime = 0f;
	public static float metSizeAvg = 0.5f;		// 운석사이즈 기본평균값 
	public static float metDefSpeed = 0.002f;	// 기본 속도
	public static float metBufSpeed = 0f;		// 타입별 속도
	public static float[] metHorSpot = {1f, 1f};	// 운석 좌우 범위값 (가변)
	public static float[] metVerSpot = {0.5f, 1f};	// 운석 상하 범위값 (가변)

	public static float metDefaultSize = 0.5f;	// 기본 운석 사이즈

	// 유성
	public static float bloSpeed = 0.015f;		// 유성 속도값
	public static float bloHorizonAvg = 0.3f;		// 유성 X 진자 평균값
	public static float[] bloSpotHorizontal = {-0.75f, -0.25f, 0f, 0.25f, 0.75f};
	public static float[] bloSpotVertical = {0.75f, 0.45f, 0.15f, -0.15f}; 

	public static float[] holeSpotHorizontal = {0.25f, 0.75f};
	public static float[] holeSpotVertical = {0f, 0.5f}; 

	// Comet properties
	public static float cometSpotReviseValue = 0.9f;
	public static float cometDropRate = 0.002f;
	public static float cometDropBalance = 10000f;

	// item properties
	public static float itemLiveTime = 10f;
	public static float itemAlertTime = 4f;
	public static float itemDisabledTime = 2.5f;
	/// <summary>
	/// Both drop rates are worked out by getItemDropRate from the loaded item data and then read by
	/// getItem.
	/// </summary>
	public static float itemDropRate = 0f;
	public static float itemDropFalseRate = 0f;
	public static int itemDropBalRate = 1000; 
	public static float itemDropSpeed = 0.07f;

	public static int takeUseItemInGame = 9;	// 3개 아이템 Max 9개
	public static int takeShieldItemInGame = 5;	// 쉴드 아이템 Max 5개

	// Items status
	// DROP = 낙하 아이템
	// USE = 포인트 사용 아이템
	public static Hashtable dataItemStats = new Hashtable();
	/// <summary>
	/// Maps group number to a Hashtable of level to item index, built by setItemGroupData.
	/// </summary>
	public static Hashtable dataItemGroup = new Hashtable();

	/// <summary>
	/// These four indexes also name the character stat keys "Stat_6", "Stat_8", "Stat_36" and
	/// "Stat_40" that setOpenUserData fills and checkCharStats reads.
	/// </summary>
	public static int abiItemIdx_1 = 6;
	public static int abiItemIdx_2 = 8;
	public static int abiItemIdx_3 = 36;
	public static int abiItemIdx_4 = 40;

	public static int useItemIdx_1 = 67;
	public static int useItemIdx_2 = 68;
	public static int useItemIdx_3 = 69;
	public static int useItemIdx_4 = 79;
	public static int useItemIdx_100 = 100;

	public static float itemRechargeTime = 5f;	// 아이템 재충전 주기(시간)

	// Stages Data
	public static int nowStage = 0;
	public static Hashtable dataStageStats = new Hashtable();

	// Friends Data
	public static Hashtable dataFriends = new Hashtable();
	public static Hashtable dataInviteFriends = new Hashtable();
	public static int checkSendPointTime = 86400;

	// Ranking Data
	public static JSONNode dataRankingWorld;
	public static JSONNode dataRankingFacebook;

	/// <summary>
	/// getStatus reports true only while both gameStatus and pauseStatus are true; resetGameStats
	/// sets both to true.
	/// </summary>
	public static bool pauseStatus = true;
	public static bool gameStatus = true;
	public static bool breakStatus = true;

	public static Hashtable optStats = new Hashtable();
	static string optPath = "options.ini";
	/// <summary>
	/// Default options; their count is also the threshold that makes getOption reload the file.
	/// </summary>
	static string[] optString = {
			"BGM=1", 
			"SOUND=1", 
			"PUSH=1", 
			"RECEIVED=1", 
			"TUTORIAL=1", 
			"LANG=EN", 
		};

	/// <summary>
	/// Loads options lazily: while the table holds fewer entries than optString, it reloads the
	/// file, then adds any default key still missing. Each line must contain '=', since split[1] is
	/// read. Each setOption call during loading rewrites the whole file. Once all six keys are
	/// present, later calls read only the table. An unknown key returns string.Empty.
	/// </summary>
	public static string getOption(string n)
	{
		if(optStats.Count < optString.Length)
		{
			optStats.Clear();

			string[] buffer = dataUtil.readStreamFile(optPath);
			if(buffer.Length > 0)
			{
				foreach(string s in buffer)
				{
					string[] split = s.Split(new char[]{'='});
					switch(split[0])
					{
						case "LANG":
						// LANG values pass through checkLanguage, which hands the value back
						// unchanged.
						split[1] = checkLanguage(split[1]);
						break;
					}

					setOption(split[0], split[1]);
				}
			}

			// Defaults go in only for keys the file lacked, so stored values win over optString.
			foreach(string s in optString)
			{
				string[] split = s.Split(new char[]{'='});
				if(!optStats.ContainsKey(split[0]))
				{
					switch(split[0])
					{
						case "LANG":
						split[1] = checkLanguage(split[1]);
						break;
					}

					setOption(split[0], split[1]);
				}
			}
		}

		return optStats.Contains(n) ? optStats[n] as string : string.Empty;
	}

	/// <summary>
	/// Stores the value and then writes every entry back to optPath as "key=value" lines. The lines
	/// follow Hashtable enumeration order, not the order of optString.
	/// </summary>
	public static void setOption(string n, string m)
	{
		if(!optStats.Contains(n))
			optStats.Add(n, m);
		else optStats[n] = m;

		string[] ret = new string[optStats.Count];
		int i = 0;
		foreach(string k in optStats.Keys)
		{
			ret[i++] = k+"="+optStats[k]; 
		}
		dataUtil.writeStreamFile(ret, optPath);
	}
		
	static string checkLanguage(string n)
	{
		return n;
	}

	/// <summary>
	/// Returns n itself when it matches a code in ServiceCountry, and "GO" otherwise. For example
	/// "KR" gives "KR" and "ZZ" gives "GO". The match is exact and case-sensitive, so "kr" also
	/// gives "GO".
	/// </summary>
	public static string checkCountry(string n)
	{

		string ret = string.Empty;
		foreach(string s in ServiceCountry)
		{
			string[] ss = s.Split(new char[]{':'});
			if(ss[0] == n)
			{
				ret = n;
			}
		}

		return ret != string.Empty ? ret : "GO";
	}

	public static string getUserStats(string n)
	{
		return usrStats.Contains(n) ? usrStats[n] as string : string.Empty;
	}

	public static void setUserStats(string n, string v)
	{
		usrStats[n] = v;
	}

	public static string getCharStats(string n)
	{
		return usrCharStats.Contains(n) ? (string)usrCharStats[n] : string.Empty;
	}

	public static void setCharStats(string n, string m)
	{
		if(!usrCharStats.Contains(n))
		{
			usrCharStats.Add(n, m);
		}
		else usrCharStats[n] = m;
	}

	/// <summary>
	/// For each of the four ability stats, a level L above zero runs item abiItemIdx + L - 1
	/// through dataAction.runItemNumber. For example, Stat_36 = "2" runs item 37. A level of zero
	/// calls the matching buff setter with zero instead. All four Stat_ keys must hold integer
	/// text, as Int32.Parse throws on the empty string returned for a missing key.
	/// </summary>
	public static void checkCharStats()
	{
		if(Int32.Parse(getCharStats("Stat_"+abiItemIdx_1.ToString())) > 0)
		{
			dataAction.runItemNumber(abiItemIdx_1 + (Int32.Parse(getCharStats("Stat_"+abiItemIdx_1.ToString())) - 1));
		} else setCharDamage(0f);

		if(Int32.Parse(getCharStats("Stat_"+abiItemIdx_2.ToString())) > 0)
		{
			dataAction.runItemNumber(abiItemIdx_2 + (Int32.Parse(getCharStats("Stat_"+abiItemIdx_2.ToString())) - 1));
		} else setBulletLength(0f);

		if(Int32.Parse(getCharStats("Stat_"+abiItemIdx_3.ToString())) > 0)
		{
			dataAction.runItemNumber(abiItemIdx_3 + (Int32.Parse(getCharStats("Stat_"+abiItemIdx_3.ToString())) - 1));
		} else setBulletChargeCount(0);

		if(Int32.Parse(getCharStats("Stat_"+abiItemIdx_4.ToString())) > 0)
		{
			dataAction.runItemNumber(abiItemIdx_4 + (Int32.Parse(getCharStats("Stat_"+abiItemIdx_4.ToString())) - 1));
		} else setBulletChargeTime(0f);
	}

	/// <summary>
	/// A missing or empty entry counts as 0; any other text must parse as an int.
	/// </summary>
	public static int getActionPoint()
	{
		string n = getUserStats("ActionPoint");
		return n != string.Empty ? int.Parse(n) : 0;
	}

	/// <summary>
	/// Adds n to the stored points without clamping. When the new total is at or above
	/// maxActionPoint, ActionPointDate is set to 1200 before the total is saved.
	/// </summary>
	public static void setActionPoint(int n)
	{
		int r = getActionPoint()+n;
		if(r >= maxActionPoint)
		{
			setActionPointDate(1200);
		}
		setUserStats("ActionPoint", r.ToString());
	}

	public static int getActionPointDate()
	{
		string n = getUserStats("ActionPointDate");
		return n != string.Empty ? int.Parse(n) : 0;
	}
	public static void setActionPointDate(int n)
	{
		setUserStats("ActionPointDate", n.ToString());
	}

	public static int getCash()
	{
		string n = getUserStats("Cash");
		return n != string.Empty ? int.Parse(n) : 0;
	}
	/// <summary>
	/// n is a delta, not a new balance: setCash(-50) spends 50.
	/// </summary>
	public static void setCash(int n)
	{
		setUserStats("Cash", (getCash()+n).ToString());
	}

	/// <summary>
	/// Returns the stored balance minus n, so a negative result means the balance is below n.
	/// Unlike getCash, it parses the raw entry with no empty-string fallback.
	/// </summary>
	public static int checkCash(int n)
	{
		return int.Parse(getUserStats("Cash")) - n;
	}

	public static int getGold()
	{
		string n = getUserStats("Gold");
		return n != string.Empty ? int.Parse(n) : 0;
	}
	/// <summary>
	/// Like setCash, n is added to the current total.
	/// </summary>
	public static void setGold(int n)
	{
		setUserStats("Gold", (getGold()+n).ToString());
	}

	public static int checkGold(int n)
	{
		return int.Parse(getUserStats("Gold")) - n;
	}

	/// <summary>
	/// checkCharStats runs first so the stat-driven buffs are applied before the per-run counters
	/// are cleared. The shield count is zeroed and the shield buff cleared before setShield runs,
	/// so a run starts with no shields held. The three ability flags depend on AbilityUse, so at
	/// most one of magnet, shield and double gold turns on, and only if its AbilityStatus is above
	/// zero. AbilityUse and the three AbilityStatus keys must hold integer text.
	/// </summary>
	public static void resetGameStats()
	{
		checkCharStats();
		resetAcquiredScore();
		resetAcquiredGold();
		resetAcquiredCombo();
		resetAcquiredExperience();
		resetShieldCount();
		setBufShield(false);
		resetAcquiredStage();

		dataAction.clearTimer();
	
		setMagnet(Int32.Parse(getCharStats("AbilityStatus1")) > 0 && Int32.Parse(getCharStats("AbilityUse")) == 1);
		setShield(Int32.Parse(getCharStats("AbilityStatus2")) > 0 && Int32.Parse(getCharStats("AbilityUse")) == 2);
		setDoubleGold(Int32.Parse(getCharStats("AbilityStatus3")) > 0 && Int32.Parse(getCharStats("AbilityUse")) == 3);

		gameStatus = true;
		pauseStatus = true;

		// Restores normal time flow in case a pause left timeScale at another value.
		Time.timeScale = 1f;
		System.GC.Collect();
	}

	public static float getCharSpeed()
	{
		return chrDefSpeed + chrBufSpeed;
	}
	/// <summary>
	/// Scales the combined speed by chrBalSpeed. With the defaults, 0.001 × (20 + 0) gives 0.02.
	/// </summary>
	public static float getCharSpeedRevision()
	{
		return chrBalSpeed * getCharSpeed();
	}
	public static void setCharSpeed(float n)
	{
		chrBufSpeed += n;
	}
	public static void resetCharSpeed()
	{
		chrBufSpeed = 0;
	}

	public static float getCharDamage()
	{
		// The double-damage flag doubles the sum of base and buff damage. For example, 100 + 20
		// doubled gives 240.
		return (chrDefDamage + chrBufDamage) * ( getDoubleDamage() ? 2 : 1);
	}
	public static void setCharDamage(float n)
	{
		chrBufDamage += n;
	}
	public static void resetCharDamage()
	{
		chrBufDamage = 0;
	}

	/// <summary>
	/// Returns the seconds left until the next meteor deadline, which is negative once it has
	/// passed, and keeps the same value in metInTime.
	/// </summary>
	public static float getMeteorTime()
	{
		metInTime = ((metTime) - Time.time);
		return (metTime) - Time.time;
	}
	/// <summary>
	/// Sets the next deadline to now + metBufTime + metRate and stamps the time in metStatusTime
	/// for currMeteorTime.
	/// </summary>
	public static void setMeteorTime()
	{
		metTime = Time.time + metBufTime + metRate;
		metStatusTime = Time.time;
	}
	public static void addMeteorTime(float n)
	{
		metTime += n;
	}
	public static void resetMeteorTime()
	{
		metTime = Time.time;
	}
	/// <summary>
	/// Pushes the deadline back by the time passed since the last stamp, then re-stamps. For
	/// example, metTime 50, stamp 40 and now 45 give a new metTime of 55 and a stamp of 45, so the
	/// remaining time is what it was at the stamp.
	/// </summary>
	public static void currMeteorTime()
	{
		metTime = metTime-metStatusTime+Time.time;
		metStatusTime = Time.time;
	}

	/// <summary>
	/// Takes base = metDefSpeed + the stage term and reduces it by metBufSpeed percent, then adds
	/// 0.00001 so the result stays above zero at 100%. For example, metBufSpeed 20 gives base × 0.8
	/// + 0.00001.
	/// </summary>
	public static float getMeteorSpeed()
	{
		return metDefSpeed + getMeteorSpeedStage() - (metDefSpeed + getMeteorSpeedStage()) * (metBufSpeed*0.01f) + 0.00001f;
	}

	public static float getMeteorSpeedStage()
	{
		// getStage() / count is integer division. With 10 stages, stages 1 to 9 add 0, stage 10
		// adds metDefSpeed once, and stage 20 adds it twice. An empty stage table divides by 1.
		return metDefSpeed * (getStage() / (dataStageStats.Count > 0 ? dataStageStats.Count : 1));
	}

	public static void setMeteorSpeed(float n)
	{
		// Adds n only while metBufSpeed is below 100, so one call can still carry it past 100.
		// From 95, adding 10 gives 105, and then no more is added.
		metBufSpeed += metBufSpeed < 100 ? n : 0;
	}

	public static void resetMeteorSpeed()
	{
		metBufSpeed = 0;
	}

	public static int getAcquiredScore()
	{
		return gainScore;
	}
	public static void setAcquiredScore(int n)
	{
		// Points are doubled while either double-score flag is set.
		gainScore += (n * ( dataSystem.getDoubleScore() ? 2 : 1));
	}
	/// <summary>
	/// Maps n to a bonus between 10 and below, using the screen height h. Values of n at or below
	/// -0.23h give 10, and the bonus falls linearly to 0 at n = 0.54h. It goes negative beyond
	/// that. For example, with h = 960, n = -220.8 gives 10, n = 148.8 gives 5 and n = 518.4 gives
	/// 0.
	/// </summary>
	public static float getBonusScore(float n)
	{
		n += (getHeight() * 0.23f);
		n = 1-((n >= 0 ? n : 0)/(getHeight() * 0.77f));
		return 10*(n <= 1 ? n : 1);
	}
	public static void resetAcquiredScore()
	{
		gainScore = 0;
	}

	public static int getAcquiredGold()
	{
		return gainGold;
	}
	public static void setAcquiredGold(int n)
	{
		gainGold += (n * ( dataSystem.getDoubleGold() ? 2 : 1));
	}
	public static void resetAcquiredGold()
	{
		gainGold = 0;
	}

	public static int getAcquiredCombo()
	{
		return gainCombo;
	}
	public static void setAcquiredCombo(int n)
	{
		// Keeps only the highest combo passed in since the last reset.
		gainCombo = gainCombo < n ? n : gainCombo;
	}
	public static void resetAcquiredCombo()
	{
		gainCombo = 0;
	}

	public static int getAcquiredExperience()
	{
		return gainExp;
	}
	public static void setAcquiredExperience(int n)
	{
		gainExp += (n * ( dataSystem.getDoubleExp() ? 2 : 1));
	}
	public static void resetAcquiredExperience()
	{
		gainExp = 0;
	}

	public static int getAcquiredStage()
	{
		return gainStage;
	}
	public static void setAcquiredStage(int n)
	{
		gainStage = n;
	}
	public static void resetAcquiredStage()
	{
		gainStage = 0;
	}

	/// <summary>
	/// Parses the play-record file when it has at least eight lines; each line must hold '='. A
	/// shorter or missing file is replaced by the eight zeroed defaults, which are also added to
	/// the table. The else branch adds without clearing, so it relies on the table being empty, as
	/// getPlayInfo and setPlayInfo check before calling.
	/// </summary>
	public static void checkPlayInfo()
	{
		string[] infoData = dataUtil.readStreamFile(playInfoPath);
		if(infoData.Length >= 8)
		{
			playInfoStats.Clear();
			foreach(string s in infoData)
			{
				string[] ss = s.Split(new char[]{'='});
				playInfoStats.Add(ss[0], ss[1]);
			}
		} else
		{
			dataUtil.writeStreamFile(new string[]{
					"BESTWAVE=0", 
					"BESTSCORE=0", 
					"BESTGAINGOLD=0", 
					"PLAYGAME=0", 
					"PLAYTIME=0", 
					"PLAYGAINGOLD=0", 
					"PLAYUSEGOLD=0", 
					"DESTROYMETEOR=0" 
				}, playInfoPath);

			playInfoStats.Add("BESTWAVE", "0");
			playInfoStats.Add("BESTSCORE", "0");
			playInfoStats.Add("BESTGAINGOLD", "0");
			playInfoStats.Add("PLAYGAME", "0");
			playInfoStats.Add("PLAYTIME", "0");
			playInfoStats.Add("PLAYGAINGOLD", "0");
			playInfoStats.Add("PLAYUSEGOLD", "0");
			playInfoStats.Add("DESTROYMETEOR", "0");
		}
	}

	/// <summary>
	/// Loads the records the first time the table is empty. An unknown key returns string.Empty.
	/// </summary>
	public static string getPlayInfo(string n)
	{
		if(playInfoStats.Count <= 0)
			checkPlayInfo();
		return playInfoStats.Contains(n) ? playInfoStats[n] as string : string.Empty;
	}

	/// <summary>
	/// Like setOption, each call rewrites the whole record file from the table.
	/// </summary>
	public static void setPlayInfo(string n, string m)
	{
		if(playInfoStats.Count <= 0)
			checkPlayInfo();

		if(!playInfoStats.Contains(n))
			playInfoStats.Add(n, m);
		else playInfoStats[n] = m;

		string[] ret = new string[playInfoStats.Count];
		int i = 0;
		foreach(string k in playInfoStats.Keys)
			ret[i++] = k+"="+playInfoStats[k]; 
		
		dataUtil.writeStreamFile(ret, playInfoPath);
	}

	public static ArrayList getStageStats(int n)
	{
		// A missing stage returns a fresh, unstored empty list.
		return dataStageStats.Contains(n) ? dataStageStats[n] as ArrayList : new ArrayList();
	}

	public static void setStageStats(int n, ArrayList m)
	{
		if(!dataStageStats.Contains(n))
		{
			dataStageStats.Add(n, m);
		}
		else dataStageStats[n] = m;
	}

	public static void clearStageStats()
	{
		dataStageStats.Clear();
	}

	public static int getStage()
	{
		return nowStage;
	}
	
	public static void setStage(int n)
	{
		nowStage = n;
	}

	public static void resetStage()
	{
		nowStage = 0;
	}

	public static ArrayList loadStage()
	{
		// Stages are keyed from 1; past the stage count nowStage wraps to nowStage - count; with 10
		// stages, stage 11 becomes 1. The result must be a key of dataStageStats.
		nowStage = dataStageStats.Count >= nowStage ? nowStage : nowStage-dataStageStats.Count;
		return dataStageStats[nowStage] as ArrayList;
	}

	public static int getBulletChargeCount()
	{
		return bulDefCount + bulBufCount;
	}
	/// <summary>
	/// n is added to the buff, so a capacity change must be undone with a negative value or
	/// resetBulletChargeCount.
	/// </summary>
	public static void setBulletChargeCount(int n)
	{
		bulBufCount += n;
	}
	public static void resetBulletChargeCount()
	{
		bulBufCount = 0;

	}

	public static int getBullet()
	{
		return bulIdleCount;
	}
	/// <summary>
	/// Adds n to the rounds waiting and caps the result at the magazine size, with no lower bound.
	/// For example, 2 base + 1 buff gives a cap of 3, so 2 waiting plus 2 gives 3.
	/// </summary>
	public static void setBullet(int n)
	{
		bulIdleCount += n;
		if(getBulletChargeCount() < getBullet())
			bulIdleCount = getBulletChargeCount();
	}

	/// <summary>
	/// The buff is subtracted, so a larger bulBufChargeTime means a faster recharge. getFireDelay
	/// treats bulBufFireDelay the same way.
	/// </summary>
	public static float getBulletChargeTime()
	{
		return bulDefChargeTime - bulBufChargeTime;
	}
	public static void setBulletChargeTime(float n)
	{
		bulBufChargeTime += n;
	}
	public static void resetBulletChargeTime()
	{
		bulBufChargeTime = 0;
	}

	public static float getBulletLength()
	{
		return bulDefLength + bulBufLength;
	}
	public static void setBulletLength(float n)
	{
		bulBufLength += n;
	}
	public static void resetBulletLength()
	{
		bulBufLength = 0;
	}

	public static float getBulletSpeed()
	{
		return bulBalSpeed * (bulDefSpeed + bulBufSpeed);
	}
	public static void setBulletSpeed(float n)
	{
		bulBufSpeed += n;
	}
	public static void resetBulletSpeed()
	{
		bulBufSpeed = 0;
	}

	public static float getFireDelay()
	{
		return bulDefFireDelay - bulBufFireDelay;
	}

	public static bool getMagnet()
	{
		return chrMagnet || chrBufMagnet;
	}
	public static void setMagnet(bool n)
	{
		chrMagnet = n;
	}
	public static void setBufMagnet(bool n)
	{
		chrBufMagnet = n;
	}
	public static bool getShield()
	{
		return chrShield || chrBufShield;
	}
	public static void setShield(bool n)
	{
		chrShield = n;
	}
	public static void setBufShield(bool n)
	{
		chrBufShield = n;
	}
	public static int getShieldCount()
	{
		return chrCountShield;
	}
	/// <summary>
	/// Both setters clamp the count through checkShieldCount, using the cap in force at the time of
	/// the call.
	/// </summary>
	public static void setShieldCount(int n)
	{
		chrCountShield = n;
		checkShieldCount();
	}
	public static void addShieldCount(int n)
	{
		chrCountShield += n;
		checkShieldCount();
	}
	public static void checkShieldCount()
	{
		chrCountShield = chrCountShield > takeShieldCount() ? takeShieldCount() : chrCountShield; 
	}
	public static void resetShieldCount()
	{
		chrCountShield = 0;
	}
	/// <summary>
	/// The cap is takeShieldItemInGame (5) while any shield flag is set, and 1 otherwise.
	/// </summary>
	public static int takeShieldCount()
	{
		return getShield() ? takeShieldItemInGame : 1;
	}

	public static bool getDoubleScore()
	{
		return chrDoubleScore || chrBufDoubleScore;
	}
	public static void setDoubleScore(bool n)
	{
		chrDoubleScore = n;
	}
	public static void setBufDoubleScore(bool n)
	{
		chrBufDoubleScore = n;
	}

	public static bool getDoubleDamage()
	{
		return chrDoubleDamage || chrBufDoubleDamage;
	}
	public static void setDoubleDamage(bool n)
	{
		chrDoubleDamage = n;
	}
	public static void setBufDoubleDamage(bool n)
	{
		chrBufDoubleDamage = n;
	}

	public static bool getDoubleGold()
	{
		return chrDoubleGold || chrBufDoubleGold;
	}
	public static void setDoubleGold(bool n)
	{
		chrDoubleGold = n;
	}
	public static void setBufDoubleGold(bool n)
	{
		chrBufDoubleGold = n;
	}

	public static bool getDoubleExp()
	{
		return chrDoubleExp || chrBufDoubleExp;
	}
	public static void setDoubleExp(bool n)
	{
		chrDoubleExp = n;
	}
	public static void setBufDoubleExp(bool n)
	{
		chrBufDoubleExp = n;
	}

	/// <summary>
	/// Rolls a value in [0, itemDropRate]. A roll within itemDropFalseRate drops nothing. Otherwise
	/// it walks the DROP items, adding DropRate × itemDropBalRate to a running total, and takes the
	/// first item whose total reaches the roll. For example, two items with DropRate 10 and 5 and a
	/// balance of 1000 give a no-drop band of 85000 out of 100000. A roll of 90000 then takes
	/// whichever item comes first in enumeration. That item spawns under GamePanel/UI/Creature at
	/// (x, y) only if its prefab exists.
	/// </summary>
	public static void getItem(float x, float y)
	{
		float rate = UnityEngine.Random.Range(0f, dataSystem.itemDropRate);

		if (rate <= dataSystem.itemDropFalseRate)
			return;

		if(dataItemStats.Count > 0)
		{
			float tempRate = dataSystem.itemDropFalseRate;
			foreach(DictionaryEntry de in dataItemStats)
			{
				Hashtable list = de.Value as Hashtable;
				if( list["Type"].ToString() == "DROP")
				{
					tempRate += (float.Parse(list["DropRate"].ToString()) * dataSystem.itemDropBalRate);

					if(rate <= tempRate)
					{
						if( Resources.Load("Items/ItemD_" + list["Idx"]) != null)
						{
							GameObject go = NGUITools.AddChild(GameObject.Find("GamePanel/UI/Creature"), Resources.Load("Items/ItemD_" + list["Idx"]) as GameObject);
							// Strips the "(Clone)" suffix from the copy's name.
							go.name = go.name.Replace("(Clone)",string.Empty);
							go.transform.localPosition = new Vector3(x, y, 0);
						}

						break;
					}
				}
			}
		}
	}

	public static Hashtable getItemRefStats(int n)
	{
		return dataItemStats.Contains(n) ? dataItemStats[n] as Hashtable : new Hashtable();
	}

	public static void setItemRefStats(int n, Hashtable m)
	{
		if(!dataItemStats.Contains(n))
			dataItemStats.Add(n, m);
		else 
			dataItemStats[n] = m;
	}

	public static bool checkItemStats(int n)
	{
		return dataItemStats.Contains(n);

	}

	public static void clearItemStats()
	{
		dataItemStats.Clear();
	}

	/// <summary>
	/// Sums DropRate × itemDropBalRate over DROP items and makes the no-drop band fill the rest up
	/// to itemDropBalRate × 100. The total roll range therefore always comes out at itemDropBalRate
	/// × 100 (100000 by default). If the item rates sum above that, the no-drop band is negative.
	/// An empty item table leaves both rates untouched.
	/// </summary>
	public static void getItemDropRate()
	{
		if(dataItemStats.Count > 0)
		{
			dataSystem.itemDropRate = 0;
			dataSystem.itemDropFalseRate = 0;

			foreach(DictionaryEntry de in dataItemStats)
			{
				Hashtable list = de.Value as Hashtable;
				if( list["Type"].ToString() == "DROP")
				{
					dataSystem.itemDropRate += (float.Parse(list["DropRate"].ToString()) * dataSystem.itemDropBalRate);
				}
			}
			dataSystem.itemDropFalseRate = (dataSystem.itemDropBalRate * 100) - dataSystem.itemDropRate;
			dataSystem.itemDropRate += dataSystem.itemDropFalseRate;
		}
	}

	/// <summary>
	/// Files each item's index under its group and level. A later item with the same group and
	/// level replaces the earlier index. Existing groups are added to, not cleared first.
	/// </summary>
	public static void setItemGroupData()
	{
		if(dataItemStats.Count > 0)
		{
			foreach(DictionaryEntry de in dataItemStats)
			{
				Hashtable list = de.Value as Hashtable;
				int Group = Int32.Parse(list["Group"].ToString());
				int Level = Int32.Parse(list["Level"].ToString());
				int Idx = Int32.Parse(list["Idx"].ToString());

				if(!dataItemGroup.Contains(Group))
				{
					dataItemGroup.Add(Group, new Hashtable());
				}

				Hashtable levels = dataItemGroup[Group] as Hashtable;
				if(!levels.Contains(Level))
					levels.Add (Level, Idx);
				else levels[Level] = Idx;
				dataItemGroup[Group] = levels;
			}
		}
	}

	/// <summary>
	/// Returns -1 for an unknown group, 0 for a known group without that level, and the item index
	/// otherwise.
	/// </summary>
	public static int getItemGroupNumber(int n, int m)
	{
		if(dataItemGroup.Contains(n)) 
		{
			Hashtable group = dataItemGroup[n] as Hashtable;
			if(group.Contains(m))
			{
				return Int32.Parse(group[m].ToString());
			} else return 0;
		} else return -1;
	}

	public static int getInven(int n)
	{
		return usrInven.Contains(n) ? (int)usrInven[n] : 0;
	}

	/// <summary>
	/// i is a delta added to the stored count. The first call for an index stores i as it is, so a
	/// negative count is possible.
	/// </summary>
	public static void setInven(int n, int i)
	{
		if(!usrInven.Contains(n))
			usrInven.Add(n, i);
		else 
			usrInven[n] = (int)usrInven[n] + i;
	}

	public static void clearInven()
	{
		usrInven.Clear();
	}

	public static int getGameInven(int n)
	{
		return usrGameInven.Contains(n) ? Int32.Parse(usrGameInven[n].ToString()) : 0;
	}

	/// <summary>
	/// Adds i to the per-run count and removes the entry once it reaches zero or below.
	/// statusGameInven therefore sees only positive counts.
	/// </summary>
	public static void setGameInven(int n, int i)
	{
		if(!usrGameInven.Contains(n))
		{
			usrGameInven.Add(n, i);
		}
		else 
			usrGameInven[n] = (int)usrGameInven[n] + i;

		if((int)usrGameInven[n] <= 0)
			usrGameInven.Remove(n);
	}

	public static bool statusGameInven(int n)
	{
		if(usrGameInven.Contains(n) && (int)usrGameInven[n] > 0)
			return true;
		else
			return false;
	}

	public static void clearGameInven()
	{
		usrGameInven.Clear();
	}

	/// <summary>
	/// Rebuilds the per-run inventory by moving USE items out of the persistent one. Each item is
	/// capped at takeUseItemInGame (9), and items useItemIdx_4 and 80 use takeShieldCount instead.
	/// The amount taken is subtracted from usrInven. For example, holding 12 of item 67 takes 9 and
	/// leaves 3. The shield cap depends on getShield at call time.
	/// </summary>
	public static void takeGameInven()
	{
		if(dataItemStats.Count > 0)
		{
			clearGameInven();
			foreach(DictionaryEntry de in dataItemStats)
			{
				Hashtable list = de.Value as Hashtable;
				if( list["Type"].ToString() == "USE")
				{
					int haveCount = getInven ( Int32.Parse(list["Idx"].ToString()) );
					if( haveCount > 0)
					{
						// SafetyShield
						int takeCount = 0;
						if(Int32.Parse(list["Idx"].ToString()) == useItemIdx_4 || Int32.Parse(list["Idx"].ToString()) == 80)
						{
							takeCount = haveCount > takeShieldCount() ? takeShieldCount() : haveCount;
						} else takeCount = haveCount > takeUseItemInGame ? takeUseItemInGame : haveCount;
						setGameInven(Int32.Parse(list["Idx"].ToString()), takeCount);
						setInven(Int32.Parse(list["Idx"].ToString()), -takeCount);
					}
				}
			}

		}
	}

	// 유저데이터 셋업
	public static void setOpenUserData(JSONNode data)
	{
		// All info values are stored as strings; the numeric ones are parsed later by the get…
		// helpers.
		setUserStats("USRNAME", data["info"]["Name"].Value);
		setUserStats("Gold", data["info"]["Gold"].Value);
		setUserStats("Cash", data["info"]["Cash"].Value);
		setUserStats("CharIdx", data["info"]["CharIdx"].Value);
		setUserStats("ImageURL", data["info"]["ImageUrl"].Value);
		setUserStats("USRLANG", data["info"]["Lang"].Value);
		setUserStats("ActionPoint", data["info"]["ActionPoint"].Value);
		setUserStats("ActionPointDate", data["info"]["ActionPointDate"].Value);
		setUserStats("Score", data["info"]["Score"].Value);
		setUserStats("TotalScore", data["info"]["TotalScore"].Value);

		// Character values come from the entry in data["char"] keyed by the player's CharIdx.
		setCharStats("AbilityUse", data["char"][data["info"]["CharIdx"].Value]["AbilityCode"].Value);	

		setCharStats("AbilityStatus1", data["char"][data["info"]["CharIdx"].Value]["AbilityStatus1"].Value);	
		setCharStats("AbilityStatus2", data["char"][data["info"]["CharIdx"].Value]["AbilityStatus2"].Value);	
		setCharStats("AbilityStatus3", data["char"][data["info"]["CharIdx"].Value]["AbilityStatus3"].Value);	
		setCharStats("Level", data["char"][data["info"]["CharIdx"].Value]["Level"].Value);	
		setCharStats("Exp", data["char"][data["info"]["CharIdx"].Value]["Exp"].Value);	
		// Stat1 to Stat4 are stored under the "Stat_" + abiItemIdx keys that checkCharStats reads.
		setCharStats("Stat_"+abiItemIdx_1.ToString(), data["char"][data["info"]["CharIdx"].Value]["Stat1"].Value);	
		setCharStats("Stat_"+abiItemIdx_2.ToString(), data["char"][data["info"]["CharIdx"].Value]["Stat2"].Value);	
		setCharStats("Stat_"+abiItemIdx_3.ToString(), data["char"][data["info"]["CharIdx"].Value]["Stat3"].Value);	
		setCharStats("Stat_"+abiItemIdx_4.ToString(), data["char"][data["info"]["CharIdx"].Value]["Stat4"].Value);	

		clearInven();
		// An item field of "false" means no items, leaving the inventory empty after clearInven.
		// Otherwise each key and value must parse as an int.
		if(data["item"].Value != "false")
		{
			foreach(KeyValuePair<string, JSONNode> item in data["item"].AsObject)
			{
				setInven( Int32.Parse(item.Key), Int32.Parse(item.Value));
			}
		}
	}

	// 스테이지 데이터 셋업
	public static void setOpenDataStage(JSONNode data)
	{
		// Each stage value is split on ';' into groups and each group on ':' into a list of
		// strings. For example, "a:b;c" becomes [[a, b], [c]]. Stage keys must parse as ints.
		clearStageStats();
		foreach(KeyValuePair<string, JSONNode> item in data.AsObject)
		{
			ArrayList groupList = new ArrayList();
			string[] groupSplit = item.Value.Value.Split(new char[]{';'});
			foreach(string gs in groupSplit)
			{
				ArrayList meteorList = new ArrayList();
				string[] meteorSplit = gs.Split (new char[]{':'});
				foreach(string ms in meteorSplit)
				{
					meteorList.Add(ms);
				}
				groupList.Add(meteorList);
			}

			setStageStats( Int32.Parse(item.Key), groupList);
		}
	}

	// 아이템 데이터 셋업
	public static void setOpenDataItem(JSONNode data)
	{
		clearItemStats();
		foreach(KeyValuePair<string, JSONNode> item in data.AsObject)
		{
			Hashtable cell = new Hashtable();
			foreach(KeyValuePair<string, JSONNode> delve in item.Value.AsObject)
			{
				// JSONNode.ToString wraps string values in quotes, which are stripped so that
				// fields such as Type compare as plain text.
				cell.Add(delve.Key.ToString(), delve.Value.ToString().Replace("\"", string.Empty));
			}
			setItemRefStats ( Int32.Parse (item.Key), cell);
		}

		// The drop rates and item groups are derived from the table just loaded, so they must run
		// after it is filled.
		getItemDropRate ();
		setItemGroupData();
	}

	public static void setOpenDataCharacter(string data)
	{
		JSONNode node = SimpleJSON.JSON.Parse(data);
	}

	/// <summary>
	/// Treats each char as one byte, keeping only its low 8 bits, and decodes the bytes as UTF-8. A
	/// string holding the raw bytes C3 A9 as two chars becomes "é".
	/// </summary>
	public static string DecodeFromUtf8(string utf8String)
	{
		// copy the string as UTF-8 bytes.
		byte[] utf8Bytes = new byte[utf8String.Length];
		for( int i=0; i < utf8String.Length; ++i ){
			utf8Bytes[i] = (byte)utf8String[i];
		}

		return System.Text.Encoding.UTF8.GetString( utf8Bytes, 0, utf8Bytes.Length );
	}

	/// <summary>
	/// An unknown name returns a new empty table that is not stored; setFriend is what adds it.
	/// </summary>
	public static Hashtable getFriend(string n)
	{
		if(dataFriends.Contains(n))
			return dataFriends[n] as Hashtable;

		return new Hashtable();
	}

	/// <summary>
	/// Returns null, not string.Empty, when the friend or field is missing.
	/// </summary>
	public static string getFriend(string n, string m)
	{
		Hashtable friend = getFriend(n);
		if(friend.Contains(m))
		{
			return friend[m].ToString();
		}
		return null;
	}

	public static void setFriend(string n, string m, string v)
	{
		Hashtable friend = getFriend(n);
		friend[m] = v;
		dataFriends[n] = friend;
	}

	public static bool getStatus()
	{
		return gameStatus && pauseStatus;
	}

	public static float getWidth()
	{
		setScreenSize();
		return ScreenWidth;
	}
	public static float getHeight()
	{
		setScreenSize();
		return ScreenHeight;
	}

	public static string useScene;
	static float ScreenWidth;	
	static float ScreenHeight;	

	/// <summary>
	/// Computes the size once from the "UI Root" UIRoot manualHeight and caches it while both
	/// values stay positive. The width is 16 × height / 9.6, so a height of 960 gives a width of
	/// 1600.
	/// </summary>
	public static void setScreenSize()
	{
		if(ScreenWidth <= 0 || ScreenHeight <= 0)
		{
			ScreenHeight = GameObject.Find ("UI Root").GetComponent<UIRoot>().manualHeight;
			ScreenWidth = (float)(16f*ScreenHeight/9.6);
		}
	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, rounded down and cast to int.
	/// </summary>
	public static int checkUnixtime()
	{
		return (int)Math.Floor ((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
	}
}
