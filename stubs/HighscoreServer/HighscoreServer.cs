// Stand-in of the game's high-score server: display.php and addscore.php over HTTP at the setting
// HIGHSCORE_URL (this machine's loopback by default). Scores are kept while it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class HighscoreServer {
	// The key that HighscoreManager signs its scores with.
	const string secretKey = "secretKey";

	public static void Main() {
		string url = Environment.GetEnvironmentVariable("HIGHSCORE_URL") ?? "http://127.0.0.1:5080/";
		Start(url);
		Console.WriteLine("Serving high scores at " + url);
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(string url) {
		List<(string name, int score)> scores = new List<(string, int)>();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(() => {
			while (true) Answer(listener.GetContext(), scores);
		}) { IsBackground = true }.Start();
	}

	// display.php: every score as name|score lines, best first. addscore.php: stores name and score
	// when hash is the MD5 of name + score + the key, else refuses.
	static void Answer(HttpListenerContext context, List<(string name, int score)> scores) {
		var query = context.Request.QueryString;
		string page = context.Request.Url.AbsolutePath, body = "";
		if (page.EndsWith("/display.php"))
			body = string.Concat(scores.OrderByDescending(s => s.score).Select(s => s.name + "|" + s.score + "\n"));
		else if (!page.EndsWith("/addscore.php"))
			context.Response.StatusCode = 404;
		else if (query["hash"] == Md5(query["name"] + query["score"] + secretKey) && int.TryParse(query["score"], out int score))
			scores.Add((query["name"], score));
		else
			context.Response.StatusCode = 403;
		context.Response.Close(Encoding.UTF8.GetBytes(body), false);
	}

	static string Md5(string text) { return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text))); }
}
