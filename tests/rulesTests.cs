/*
 * Calls the data class directly, with no scene or input: each test resets the game state, loads
 * tables from JSON where needed, and checks derived values, file round trips and locale lookups.
 */
using System.Collections;
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the game's own data classes.
public class rulesTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every one.
	/// </summary>
	public rulesTests() { testGame.reset(); }

	[Fact]
	public void J47_optionsAndRecordsFiles()
	{
		Assert.Equal("1", dataSystem.getOption("RECEIVED"));
		Assert.Contains("LANG=EN", File.ReadAllLines(Path.Combine(Application.dataPath, "options.ini")));
		dataSystem.setOption("LANG", "KR");
		Assert.Equal("0", dataSystem.getPlayInfo("BESTSCORE"));
		dataSystem.setPlayInfo("BESTSCORE", "1200");

		// The values survive emptying both in-memory tables, so the setters stored them; the
		// records file then holds 8 lines.
		dataSystem.optStats.Clear();
		dataSystem.playInfoStats.Clear();
		Assert.Equal("KR", dataSystem.getOption("LANG"));
		Assert.Equal("1200", dataSystem.getPlayInfo("BESTSCORE"));
		Assert.Equal(8, File.ReadAllLines(Path.Combine(Application.dataPath, "userinfo.dat")).Length);
	}

	[Fact]
	public void itemTableGivesDropSharesAndGroups()
	{
		dataSystem.setOpenDataItem(JSON.Parse(testGame.items));
		Assert.Equal("DROP", dataSystem.getItemRefStats(50)["Type"]);
		// rates 10 and 5 of a 100000 scale leave 85000 as no drop
		Assert.Equal(85000f, dataSystem.itemDropFalseRate);
		Assert.Equal(100000f, dataSystem.itemDropRate);
		// A group that exists gives its number, a missing slot gives 0, and an unknown group gives
		// -1.
		Assert.Equal(7, dataSystem.getItemGroupNumber(6, 2));
		Assert.Equal(0, dataSystem.getItemGroupNumber(6, 3));
		Assert.Equal(-1, dataSystem.getItemGroupNumber(99, 1));
	}

	[Fact]
	public void stageTextBecomesGroupsOfParts()
	{
		// Stage text is split at semicolons into parts and at colons into fields; a stage not in
		// the table yields an empty list.
		dataSystem.setOpenDataStage(JSON.Parse("{\"1\":\"Meteor:1:1:2:3;Block:1:0:1\",\"2\":\"Hole:1;Comet:2\"}"));
		ArrayList stage = dataSystem.getStageStats(1);
		Assert.Equal(2, stage.Count);
		Assert.Equal(new object[] { "Meteor", "1", "1", "2", "3" }, ((ArrayList)stage[0]).ToArray());
		Assert.Equal("Comet", ((ArrayList)dataSystem.getStageStats(2)[1])[0]);
		Assert.Empty(dataSystem.getStageStats(3));
	}

	[Fact]
	public void statItemsApplyTheirLevel()
	{
		dataSystem.setOpenDataItem(JSON.Parse(testGame.items));
		// Damage grows by 10 for each level of the stat item, so 20 at level 2.
		testGame.stats(1, 2);
		dataSystem.checkCharStats();
		Assert.Equal(dataSystem.chrDefDamage + 20, dataSystem.getCharDamage());
		testGame.stats(1, 1);
		dataSystem.checkCharStats();
		Assert.Equal(dataSystem.chrDefDamage + 10, dataSystem.getCharDamage());
	}

	[Fact]
	public void roundInventoryIsTakenAndShieldsCapped()
	{
		dataSystem.setOpenDataItem(JSON.Parse(testGame.items));
		dataSystem.setInven(67, 12);
		dataSystem.setInven(79, 3);
		// Taking the round inventory leaves 3 of the 12 item 67 behind and takes just 1 of item
		// 79's 3.
		dataSystem.takeGameInven();
		Assert.Equal(9, dataSystem.getGameInven(67));
		Assert.Equal(3, dataSystem.getInven(67));
		Assert.Equal(1, dataSystem.getGameInven(79));
		Assert.Equal(2, dataSystem.getInven(79));
		dataSystem.setGameInven(79, -1);
		Assert.False(dataSystem.statusGameInven(79));
	}

	[Fact]
	public void doublingAppliesToScoreAndGold()
	{
		// Only the second 10 is doubled, so 10 + 20 = 30, and the 5 gold doubles to 10.
		dataSystem.resetAcquiredScore();
		dataSystem.resetAcquiredGold();
		dataSystem.setAcquiredScore(10);
		dataSystem.setBufDoubleScore(true);
		dataSystem.setAcquiredScore(10);
		dataSystem.setDoubleGold(true);
		dataSystem.setAcquiredGold(5);
		Assert.Equal(30, dataSystem.getAcquiredScore());
		Assert.Equal(10, dataSystem.getAcquiredGold());
	}

	[Fact]
	public void localeLinesAndParameters()
	{
		Assert.Equal("Not enough gold. Missing: 40", dataUtil.loadLocale("shop_locale", "EN", 5, new string[] { "40" }));
		// Index 500 is past the table: without parameters the result is empty, with them it is
		// null.
		Assert.Equal(string.Empty, dataUtil.loadLocale("system_locale", "EN", 500));
		Assert.Null(dataUtil.loadLocale("system_locale", "EN", 500, new string[] { "x" }));
	}
}
