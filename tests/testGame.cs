/*
 * Puts the game's static state back to a first start between tests. reset() points the data folder
 * at a new empty temp directory, reseeds Random, clears the listed dataSystem tables and buff
 * flags, and clears the dataAction timer. stats() writes a character level and ability stats.
 * items holds a JSON item table keyed by item index. Because tests share this static state, the
 * assembly attribute turns off parallel test runs.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Puts the game's static state back to a first start, with a fresh data folder.
public static class testGame
{
	/// <summary>
	/// Each key equals its entry's Idx and every field is a string. Items 6 and 7 share group 6 at
	/// levels 1 and 2.
	/// </summary>
	public const string items = "{"
		+ "\"6\":{\"Idx\":\"6\",\"Type\":\"UP\",\"Group\":\"6\",\"Level\":\"1\",\"DropRate\":\"0\",\"AppIdx1\":\"5\",\"AppCount1\":\"10\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"0\",\"Price\":\"100\",\"GainLevel\":\"1\"},"
		+ "\"7\":{\"Idx\":\"7\",\"Type\":\"UP\",\"Group\":\"6\",\"Level\":\"2\",\"DropRate\":\"0\",\"AppIdx1\":\"5\",\"AppCount1\":\"20\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"0\",\"Price\":\"200\",\"GainLevel\":\"3\"},"
		+ "\"50\":{\"Idx\":\"50\",\"Type\":\"DROP\",\"Group\":\"50\",\"Level\":\"0\",\"DropRate\":\"10\",\"AppIdx1\":\"2\",\"AppCount1\":\"5\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"0\",\"Price\":\"0\",\"GainLevel\":\"0\"},"
		+ "\"51\":{\"Idx\":\"51\",\"Type\":\"DROP\",\"Group\":\"51\",\"Level\":\"0\",\"DropRate\":\"5\",\"AppIdx1\":\"11\",\"AppCount1\":\"1\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"0\",\"Price\":\"0\",\"GainLevel\":\"0\"},"
		+ "\"67\":{\"Idx\":\"67\",\"Type\":\"USE\",\"Group\":\"67\",\"Level\":\"0\",\"DropRate\":\"0\",\"AppIdx1\":\"12\",\"AppCount1\":\"1\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"0\",\"Price\":\"50\",\"GainLevel\":\"1\"},"
		+ "\"79\":{\"Idx\":\"79\",\"Type\":\"USE\",\"Group\":\"79\",\"Level\":\"0\",\"DropRate\":\"0\",\"AppIdx1\":\"17\",\"AppCount1\":\"1\",\"AppIdx2\":\"0\",\"AppCount2\":\"0\",\"AppIdx3\":\"0\",\"AppCount3\":\"0\",\"Cash\":\"2\",\"Price\":\"0\",\"GainLevel\":\"1\"}"
		+ "}";

	public static void reset()
	{
		engineHost.reset();
		// A fixed seed makes random draws repeat from run to run.
		UnityEngine.Random.seed(1);
		// A Guid-named folder gives every reset an empty data path, so files such as options.ini
		// or userinfo.dat written by one test never reach the next.
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.dataPath = dir;
		foreach(Hashtable h in new Hashtable[] { dataSystem.optStats, dataSystem.playInfoStats, dataSystem.usrStats, dataSystem.usrCharStats,
			dataSystem.usrInven, dataSystem.usrGameInven, dataSystem.dataItemStats, dataSystem.dataItemGroup, dataSystem.dataStageStats,
			dataSystem.dataFriends, dataSystem.dataInviteFriends })
			h.Clear();
		// Rankings are set to null rather than cleared.
		dataSystem.dataRankingWorld = null;
		dataSystem.dataRankingFacebook = null;
		dataSystem.resetCharSpeed(); dataSystem.resetCharDamage(); dataSystem.resetBulletChargeCount(); dataSystem.resetBulletChargeTime();
		dataSystem.resetBulletLength(); dataSystem.resetBulletSpeed(); dataSystem.resetMeteorSpeed(); dataSystem.resetShieldCount();
		dataSystem.bulIdleCount = 1;
		dataSystem.setMagnet(false); dataSystem.setBufMagnet(false); dataSystem.setShield(false); dataSystem.setBufShield(false);
		dataSystem.setDoubleScore(false); dataSystem.setBufDoubleScore(false); dataSystem.setDoubleGold(false); dataSystem.setBufDoubleGold(false);
		dataSystem.setDoubleDamage(false); dataSystem.setBufDoubleDamage(false); dataSystem.setDoubleExp(false); dataSystem.setBufDoubleExp(false);
		dataAction.clearTimer();
	}

	/// <summary>
	/// For example, stats(3, 10) sets Level to 3, the first ability stat to 10 and the other three
	/// to 0. Values past the fourth are ignored, and the four Ability fields are set to 0.
	/// </summary>
	public static void stats(int level, params int[] stat)
	{
		dataSystem.setCharStats("Level", level.ToString());
		int[] idx = { dataSystem.abiItemIdx_1, dataSystem.abiItemIdx_2, dataSystem.abiItemIdx_3, dataSystem.abiItemIdx_4 };
		for(int i = 0; i < 4; i++) dataSystem.setCharStats("Stat_" + idx[i], (i < stat.Length ? stat[i] : 0).ToString());
		foreach(string s in new string[] { "AbilityUse", "AbilityStatus1", "AbilityStatus2", "AbilityStatus3" }) dataSystem.setCharStats(s, "0");
	}
}
