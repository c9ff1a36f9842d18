/*
 * Starts the game's data component on a reset host and checks that it reads its enemy, item, magic
 * and map-name tables, then that what saveSys writes to Save/system is read back by a second
 * start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests
{
	static GameData StartGameData()
	{
		Host.Reset();
		Host.PlaceholderType("sound/", typeof(AudioClip));
		GameData gd = new GameObject("GameData").AddComponent<GameData>();
		Host.Frame();
		Assert.Empty(Host.errors);
		return gd;
	}

	[Fact]
	public void GameDataStartsReadsTheTablesAndRoundTripsTheSystemSave()
	{
		// Removing Save first makes the second start read only what this test saved.
		if (Directory.Exists("Save")) Directory.Delete("Save", true);
		GameData gd = StartGameData();
		Assert.Equal("Slime", gd.lib_e.getS(1, EnemyDataLib.Para.NAME_EN));
		Assert.Equal(2, gd.lib_i.get(153, ItemDataLib.Para.TYPE));
		Assert.True(gd.lib_m.get(1, MagicDataLib.Para.MP) > 0);
		Assert.NotNull(gd.lib_mapn.getS(40, MapNameDataLib.Para.NAME));

		gd.setREventOK(25);
		gd.csd.sdShort[1] = new SaveDataShort { mapID = 40, lv = 7, hp = 30, hpMax = 40, playTime = 65 };
		gd.saveSys();
		string saved = File.ReadAllText("Save/system");
		Assert.DoesNotContain("rEvents", saved);

		GameData fresh = StartGameData();
		Assert.True(fresh.isREventOK(25));
		Assert.Equal(1, fresh.getREventCompNum());
		Assert.Equal(7, fresh.csd.sdShort[1].lv);
		Assert.Equal(40, fresh.csd.sdShort[1].hpMax);
		Assert.True(fresh.csd.sdShort[0].isNull());
	}
}
