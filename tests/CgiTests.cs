using System;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

// MyCGI against the game-server stand-in (stubs/GameServer) through the engine stand-in's WWW.
public class CgiTests
{
	// this machine trusts the stand-in's own certificate, and no other that is not trusted already
	static CgiTests() { ServicePointManager.ServerCertificateValidationCallback = (o, cert, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None || cert.GetCertHashString() == GameServer.certificate.GetCertHashString(); }

	static string Run(Func<string> step)
	{
		for (int i = 0; i < 1000; i++) {
			Host.Frame();
			string r = step();
			if (r != MyCGI.WAIT) return r;
			Thread.Sleep(2);
		}
		return "timeout";
	}

	// login as the game runs it each frame; the touch taps the name form's OK button (320x480 screen, scale 1)
	static MyCGI Login(GameServer server)
	{
		Host.Reset();
		Host.urlHosts["game-server.example"] = "127.0.0.1:" + server.port;
		MyTouch.scale = MyTouch.moW = MyTouch.moH = 1; MyTouch.baseY = 0;
		MyTouch t = new MyTouch();
		MyCGI cgi = new MyCGI(t, false, "1.0");
		Assert.Equal(MyCGI.END, Run(() => { Host.SetMouse(new Vector3(160, 240, 0), Host.frameCount % 2 == 0); t.task(); return cgi.login(); }));
		Assert.Empty(Host.errors);
		return cgi;
	}

	// another player on another device, straight through the server's protocol
	static void Post(GameServer server, string cgi, params string[] f)
	{
		using (WebClient c = new WebClient())
			c.UploadValues("https://127.0.0.1:" + server.port + "/unity/mobile/common/" + cgi, new NameValueCollection { { "data", string.Join(MyCGI.sep, f) } });
	}

	[Fact]
	public void LoginMakesANewUserFindsItAgainByDeviceAndFailsWhereTheServerDoesNotKnowIt()
	{
		PlayerPrefs.DeleteKey("ogononigiri");
		using (GameServer server = new GameServer()) {
			Assert.True(Login(server).isLogin());	// check: no user on this device -> new "no name" -> login
			Assert.Equal(1, MyCGI.userID);
			Assert.Equal("no name", MyCGI.name);

			PlayerPrefs.DeleteKey("ogononigiri");
			MyCGI.userID = -1; MyCGI.name = "";
			Assert.True(Login(server).isLogin());	// check finds the device's user
			Assert.Equal(1, MyCGI.userID);
			Assert.Equal("no name", MyCGI.name);
		}
		using (GameServer other = new GameServer())
			Assert.False(Login(other).isLogin());	// the saved user is not on this server

		PlayerPrefs.DeleteKey("ogononigiri");
		int closed;
		using (GameServer gone = new GameServer()) closed = gone.port;
		Host.urlHosts["game-server.example"] = "127.0.0.1:" + closed;	// nothing listens there now
		MyCGI down = new MyCGI(new MyTouch(), false, "1.0");
		Assert.Equal(MyCGI.END, Run(down.login));	// the check's error ends the login
		Assert.False(down.isLogin());
	}

	[Fact]
	public void RankingsAddListAndRankFromTheServer()
	{
		PlayerPrefs.DeleteKey("ogononigiri");
		using (GameServer server = new GameServer()) {
			Assert.Equal(MyCGI.NG, new MyCGI(new MyTouch(), false, "1.0").rankingAdd("stage1", 10));	// not logged in
			MyCGI cgi = Login(server);
			Assert.Equal(MyCGI.NG, Run(() => cgi.rankingRank("stage1")));	// not ranked yet
			Assert.Equal(MyCGI.OK, Run(() => cgi.rankingList("stage1")));
			Assert.Equal(new[] { "-1", "-1", "false" }, cgi.rankingListGet());

			Post(server, "user.cgi", "new", "other-device", "rival");
			Post(server, "ranking.cgi", "add", "stage1", "2", "30");
			Assert.Equal(MyCGI.OK, Run(() => cgi.rankingAdd("stage1", 50)));
			Assert.Equal(MyCGI.OK, Run(() => cgi.rankingList("stage1")));
			Assert.Equal(new[] { "1", "50", string.Join(MyCGI.sep, "no name", "50", "rival", "30") }, cgi.rankingListGet());
			Assert.Equal(MyCGI.OK, Run(() => cgi.rankingRank("stage1")));
			Assert.Equal(new[] { 1, 2 }, cgi.rankingRankGet());
		}
	}
}
