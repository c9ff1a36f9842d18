// A stand-in for the game's server: answers user.cgi and ranking.cgi as MyCGI posts to them (field "data", fields joined by MyCGI.sep),
// keeping users and rankings in memory. It answers HTTPS on 127.0.0.1 at a free port, with a self-signed certificate that openssl
// makes once a run (GameServer.certificate: a client trusts just that one); Host.urlHosts points MyCGI's host at it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
	const string sep = "%'&!#";	// MyCGI.sep
	class User { public int id; public string device, name; }

	public static readonly X509Certificate2 certificate = SelfSigned();
	public readonly int port;
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly List<User> users = new List<User>();
	readonly Dictionary<string, Dictionary<int, int>> rankings = new Dictionary<string, Dictionary<int, int>>();	// ranking id -> user id -> best score

	public GameServer()
	{
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Stop(); }

	static X509Certificate2 SelfSigned()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		try {
			Openssl("req -x509 -newkey rsa:2048 -nodes -subj /CN=127.0.0.1 -days 1 -keyout " + dir + "/key.pem -out " + dir + "/cert.pem");
			Openssl("pkcs12 -export -inkey " + dir + "/key.pem -in " + dir + "/cert.pem -out " + dir + "/server.pfx -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
			return new X509Certificate2(File.ReadAllBytes(dir + "/server.pfx"), "");
		}
		finally { Directory.Delete(dir, true); }
	}

	static void Openssl(string arguments)
	{
		using (Process p = Process.Start(new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true })) {
			string error = p.StandardError.ReadToEnd();
			p.WaitForExit();
			if (p.ExitCode != 0) throw new InvalidOperationException("openssl " + arguments + ": " + error);
		}
	}

	void Serve()
	{
		while (true) {
			TcpClient client;
			try { client = listener.AcceptTcpClient(); } catch { return; }
			using (client)
			using (SslStream tls = new SslStream(client.GetStream())) {
				try { Answer(tls); } catch (IOException) { }	// a client that went away
			}
		}
	}

	// one HTTP/1.1 request: the request line, headers, a body of Content-Length bytes; one answer, then the connection closes
	void Answer(SslStream tls)
	{
		tls.AuthenticateAsServer(certificate);
		StreamReader r = new StreamReader(tls, Encoding.ASCII);
		string path = r.ReadLine().Split(' ')[1], line;
		int length = 0;
		while ((line = r.ReadLine()) != "") {
			if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
			if (line.Equals("Expect: 100-continue", StringComparison.OrdinalIgnoreCase)) Write(tls, "HTTP/1.1 100 Continue\r\n\r\n");
		}
		char[] read = new char[length];
		for (int got = 0; got < length; got += r.Read(read, got, length - got)) { }
		string body = new string(read);
		string data = body.Split('&').Where(p => p.StartsWith("data=")).Select(p => WebUtility.UrlDecode(p.Substring(5))).FirstOrDefault() ?? "";
		// MyWork.split2: empty fields drop out, the rest are trimmed
		string[] f = data.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
		string answer = null;
		lock (users) {
			if (f.Length == 0) { }
			else if (path.EndsWith("/user.cgi")) answer = UserCgi(f);
			else if (path.EndsWith("/ranking.cgi")) answer = RankingCgi(f);
		}
		byte[] b = Encoding.UTF8.GetBytes(answer ?? "");
		Write(tls, "HTTP/1.1 " + (answer == null ? "404 Not Found" : "200 OK") + "\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n");
		tls.Write(b, 0, b.Length);
	}

	static void Write(SslStream tls, string text) { byte[] b = Encoding.ASCII.GetBytes(text); tls.Write(b, 0, b.Length); }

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
