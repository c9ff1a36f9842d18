using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameBuildsMap40AroundThePlayerAtItsStart()
	{
		Harness.Start();
		Assert.True(Play.Click("button_new"));
		Play.Wait(5);

		Assert.Equal("Game", Host.sceneName);
		GameData gd = GameObject.Find("GameData").GetComponent<GameData>();
		string name = gd.lib_mapn.getS(40, SaveData.isJapanese() ? MapNameDataLib.Para.NAME : MapNameDataLib.Para.NAME_EN);
		Assert.Contains("text_mapName: " + name + "\n", Play.Show().Replace("\r", ""));
		MapChara player = Play.Player();
		Assert.Equal(new Vector3(26, 0.5f, -17), player.transform.position);
		Assert.Equal(17, player.cdata.tipPosX);
		Assert.Equal(26, player.cdata.tipPosY);
		Assert.True(GameObject.Find("Jimen").transform.childCount >= 169);
		Assert.Contains(Map.Map.getAllEnemy(), e => e != null && e.gameObject.activeInHierarchy
			&& Vector3.Distance(e.transform.position, player.transform.position) < 8);
		Assert.Empty(Host.errors);
	}
}
