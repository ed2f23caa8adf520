// Stand-in for the game's server (scores.example): leaderboard.php, leaderboard.xml and promos/, served on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public static class ScoresServer
{
	// The game's LeaderboardCom hashes with this salt; both ends must agree.
	const string Salt = "YOUR_SALT_HERE";
	const int TopCount = 10;

	public static void Main(string[] args)
	{
		int port = 8765;
		string dataDir = Path.Combine("stubs", "ScoresServer", "data");
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--data") dataDir = args[++i];
		}
		Start(port, dataDir);
		Console.WriteLine("ScoresServer listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port, string dataDir)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		string dir = Path.GetFullPath(dataDir);
		new Thread(() => Serve(listener, dir)) { IsBackground = true }.Start();
		return listener;
	}

	public static void Stop(HttpListener listener)
	{
		listener.Close();
	}

	static void Serve(HttpListener listener, string dataDir)
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (Exception) { return; } // the listener was stopped
			try { Handle(ctx, dataDir); }
			catch (Exception e) { Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
		}
	}

	static void Handle(HttpListenerContext ctx, string dataDir)
	{
		string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
		if (path == "leaderboard.php")
		{
			NameValueCollection form;
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				form = HttpUtility.ParseQueryString(reader.ReadToEnd());
			Reply(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Leaderboard(form, dataDir)));
		}
		else if (path == "leaderboard.xml")
		{
			Reply(ctx, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(LeaderboardXml(dataDir)));
		}
		else
		{
			string file = Path.Combine(dataDir, path);
			if (!File.Exists(file)) { Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found")); return; }
			string type = file.EndsWith(".png") ? "image/png" : file.EndsWith(".xml") ? "text/xml; charset=utf-8" : "application/octet-stream";
			Reply(ctx, 200, type, File.ReadAllBytes(file));
		}
	}

	static string Leaderboard(NameValueCollection form, string dataDir)
	{
		string action = form["action"];
		string score = form["score"];
		if (action == "check")
		{
			List<KeyValuePair<string, int>> top = Top(dataDir);
			return top.Count < TopCount || int.Parse(score) > top[TopCount - 1].Value ? "true" : "false";
		}
		if (action == "submit")
		{
			string name = form["name"];
			if (form["key"] != Sha256(Salt + name + score)) return "error";
			File.AppendAllText(Path.Combine(dataDir, "leaderboard.txt"), name + "\t" + int.Parse(score) + "\n");
			return "success";
		}
		return "error";
	}

	// Best first; among equal scores the earlier entry stays ahead.
	static List<KeyValuePair<string, int>> Top(string dataDir)
	{
		string file = Path.Combine(dataDir, "leaderboard.txt");
		string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		return lines.Select(l => l.Split('\t'))
			.Select(f => new KeyValuePair<string, int>(f[0], int.Parse(f[1])))
			.OrderByDescending(e => e.Value).Take(TopCount).ToList();
	}

	// Always ten items: the game's list fills ten rows and parses every score as an int.
	static string LeaderboardXml(string dataDir)
	{
		List<KeyValuePair<string, int>> top = Top(dataDir);
		while (top.Count < TopCount) top.Add(new KeyValuePair<string, int>("---", 0));
		XElement board = new XElement("leaderboard", top.Select(e => new XElement("item", new XElement("name", e.Key), new XElement("score", e.Value))));
		return new XElement("scores", board).ToString();
	}

	// As the game's Encryption.Sha256: lower-case hex of SHA-256 over the UTF-8 text.
	static string Sha256(string text)
	{
		return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
	}

	static void Reply(HttpListenerContext ctx, int status, string type, byte[] body)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}
}
