// A stand-in for the game's server: answers user.cgi and ranking.cgi as MyCGI posts to them (field "data", fields joined by MyCGI.sep),
// keeping users and rankings in memory. It listens on 127.0.0.1 at a free port; Host.urlHosts points MyCGI's host at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
	const string sep = "%'&!#";	// MyCGI.sep
	class User { public int id; public string device, name; }

	public readonly int port;
	readonly HttpListener listener = new HttpListener();
	readonly List<User> users = new List<User>();
	readonly Dictionary<string, Dictionary<int, int>> rankings = new Dictionary<string, Dictionary<int, int>>();	// ranking id -> user id -> best score

	public GameServer()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start(); port = ((IPEndPoint)free.LocalEndpoint).Port; free.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Close(); }

	void Serve()
	{
		while (true) {
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch { return; }
			string body;
			using (StreamReader r = new StreamReader(c.Request.InputStream)) body = r.ReadToEnd();
			string data = body.Split('&').Where(p => p.StartsWith("data=")).Select(p => WebUtility.UrlDecode(p.Substring(5))).FirstOrDefault() ?? "";
			// MyWork.split2: empty fields drop out, the rest are trimmed
			string[] f = data.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			string path = c.Request.Url.AbsolutePath, answer = null;
			lock (users) {
				if (f.Length == 0) { }
				else if (path.EndsWith("/user.cgi")) answer = UserCgi(f);
				else if (path.EndsWith("/ranking.cgi")) answer = RankingCgi(f);
			}
			if (answer == null) c.Response.StatusCode = 404;
			byte[] b = Encoding.UTF8.GetBytes(answer ?? "");
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	User Find(string id) { return users.FirstOrDefault(u => u.id.ToString() == id); }

	// check,device -> true,id,name | false;  new,device,name -> true,id | false (name taken);  login,id,device,name[,version] -> true | false
	string UserCgi(string[] f)
	{
		if (f[0] == "check") {
			User u = users.LastOrDefault(x => f.Length > 1 && x.device == f[1]);
			return u == null ? "false" : "true" + sep + u.id + sep + u.name;
		}
		if (f[0] == "new") {
			if (f.Length < 3 || users.Any(x => x.name == f[2])) return "false";
			users.Add(new User { id = users.Count + 1, device = f[1], name = f[2] });
			return "true" + sep + users.Count;
		}
		if (f[0] == "login") {
			User u = f.Length > 3 ? Find(f[1]) : null;
			return u != null && u.device == f[2] && u.name == f[3] ? "true" : "false";
		}
		return null;
	}

	// add,ranking,id,score[,subdata] -> true | false;  ranking,ranking,id -> rank,score,(name,score)... | rank,score,false;  rank,ranking,id -> rank,count | false
	string RankingCgi(string[] f)
	{
		int score;
		if (f.Length < 3) return null;
		Dictionary<int, int> r;
		if (!rankings.TryGetValue(f[1], out r)) rankings[f[1]] = r = new Dictionary<int, int>();
		User u = Find(f[2]);
		bool listed = u != null && r.ContainsKey(u.id);
		int mine = listed ? r[u.id] : -1, rank = listed ? r.Values.Count(s => s > mine) + 1 : -1;
		if (f[0] == "add") {
			if (u == null || f.Length < 4 || !int.TryParse(f[3], out score)) return "false";
			r[u.id] = listed ? Math.Max(mine, score) : score;
			return "true";
		}
		if (f[0] == "ranking") {
			IEnumerable<string> list = r.OrderByDescending(p => p.Value).ThenBy(p => p.Key).Select(p => Find(p.Key.ToString()).name + sep + p.Value);
			return rank + sep + mine + sep + (r.Count == 0 ? "false" : string.Join(sep, list));
		}
		if (f[0] == "rank") return listed ? rank + sep + r.Count : "false";
		return null;
	}
}
