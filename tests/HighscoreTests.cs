/*
 * Checks the high-score table, the name entry and the rank check against a local HTTP server. The
 * constructor starts a fresh HighscoreServer on an unused port and points HIGHSCORE_URL at it, so
 * the downloads the scene makes go there; Dispose clears the setting. LoadWithScores uploads
 * through HighscoreManager itself, waits until the server holds every score, then reloads the
 * scene and waits for its download to refill the static list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test has a server stand-in of its own, on a free loopback port.
public class HighscoreTests : IDisposable {
	static readonly HttpClient client = new HttpClient();
	/// <summary>
	/// Static because the static helpers read it; it changes with each test, which works only
	/// because tests run one at a time.
	/// </summary>
	static string url;

	public HighscoreTests() {
		url = "http://127.0.0.1:" + FreePort() + "/";
		HighscoreServer.Start(url);
		Environment.SetEnvironmentVariable("HIGHSCORE_URL", url);
	}

	public void Dispose() { Environment.SetEnvironmentVariable("HIGHSCORE_URL", null); }

	/// <summary>
	/// Port 0 lets the system pick an unused port, and the listener is stopped at once so the
	/// server can bind it.
	/// </summary>
	static int FreePort() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// Stores the scores on the server through the game's own upload, then loads the scene anew and
	// lets it download them.
	static HighscoreManager LoadWithScores(params (string name, int score)[] scores) {
		Play.Load();
		foreach (var (name, score) in scores) Play.Find<HighscoreManager>().AddNewHighScore(name, score);
		// Counts the server's non-empty lines, so the reload below starts only once every upload
		// is stored, e.g. two lines for Bob and Ann.
		Play.Until(() => client.GetStringAsync(url + "display.php").Result.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length == scores.Length);
		Play.Load();
		// The list is static and outlives the reload, so it is cleared first; otherwise the wait
		// below would pass on the old list.
		HighscoreManager.highScoresList = null;
		Play.Until(() => HighscoreManager.highScoresList != null);
		return Play.Find<HighscoreManager>();
	}

	static string[][] Rows() {
		return Play.Find<HighscoreDisplay>().hsContent.transform.Cast<Transform>()
			.Select(row => row.GetComponentsInChildren<Text>().Select(t => t.text).ToArray()).ToArray();
	}

	// Ends a game with this many pickups; the name entry opens where the score ranks.
	static HighscoreAdd EndGameWith(int pickups) {
		Play.Frame("Space");
		// Set after Space, since starting a game resets the counter.
		GamePlayManager.pickupHitCounter = pickups;
		Play.Find<Player>().transform.position = new Vector3(0, -10, 0);
		Play.Frames(2);
		Assert.Equal(GameState.State.HighScoreAdd, GameState.Get());
		return Play.Find<HighscoreAdd>();
	}

	static void Press(string key, int times) {
		for (int i = 0; i < times; i++) Play.Press(key);
	}

	[Fact]
	public void HOpensTheTableRankedBestFirstAndTheArrowsScrollIt() {
		Play.Load();
		// Before any download the table holds one placeholder row with a blank rank and score.
		Assert.Equal(new[] { new[] { "", ". Fetching...", "" } }, Rows());
		LoadWithScores(("Bob", 30), ("Ann", 50));
		Play.Press("H");
		Assert.Equal(GameState.State.HighScoreShow, GameState.Get());
		Play.Until(() => Rows().Length == 2);
		Assert.Equal(new[] { new[] { "1", "Ann", "50" }, new[] { "2", "Bob", "30" } }, Rows());

		ScrollRect scroll = Play.Find<HighscoreDisplay>().hsScrollRect;
		float position = scroll.verticalNormalizedPosition;
		for (int i = 0; i < 5; i++) Play.Frame("DownArrow");
		// Five frames with DownArrow held lower the position by 0.01, which is 0.002 per frame.
		Assert.Equal(position - 0.01f, scroll.verticalNormalizedPosition, 4);
		for (int i = 0; i < 5; i++) Play.Frame("UpArrow");
		Assert.Equal(position, scroll.verticalNormalizedPosition, 4);
		// With no key held the table still drifts down, 0.005 over five frames, half the arrow
		// speed.
		Play.Frames(5);
		Assert.Equal(position - 0.005f, scroll.verticalNormalizedPosition, 4);

		Play.Press("H");
		Assert.Equal(GameState.State.Title, GameState.Get());
		Assert.True(Play.Find<GameStateManager>().textGameStart.activeInHierarchy);
	}

	[Fact]
	public void NameEntryKeysTypeDeleteSwitchCapsAndDefaultTheName() {
		Play.Load();
		HighscoreManager.highScoresList = new HighScoreEntry[0];
		HighscoreAdd add = EndGameWith(3);
		Play.Press("RightArrow");
		Play.Press("Return");
		Play.Press("DownArrow");
		Play.Press("RightArrow");
		Play.Press("Return");
		Play.Press("UpArrow");
		Play.Press("LeftArrow");
		Play.Press("Return");
		// Arrows move over the on-screen keys and Return types the selected one.
		Assert.Equal("ALA", add.inputField.text);
		// Twelve more presses add only nine letters, so the name stops at twelve characters.
		Press("Return", 12);
		Assert.Equal("ALAAAAAAAAAA", add.inputField.text);

		Press("DownArrow", 3);
		Press("RightArrow", 7);
		Play.Press("Return");
		// This key deletes the last character, taking 12 down to 11.
		Assert.Equal("ALAAAAAAAAA", add.inputField.text);
		Play.Press("RightArrow");
		Play.Press("Return");
		// The next key switches case, which shows on the first key's label.
		Assert.Equal("a", add.buttons[0].GetComponentInChildren<Text>().text);
		Press("UpArrow", 3);
		Play.Press("Return");
		Assert.Equal("ALAAAAAAAAAi", add.inputField.text);
		Press("DownArrow", 3);
		Play.Press("Return");
		Assert.Equal("A", add.buttons[0].GetComponentInChildren<Text>().text);

		add.inputField.text += "!";
		// A direct edit that would make thirteen characters is not kept.
		Assert.Equal("ALAAAAAAAAAi", add.inputField.text);
		// A blank name is submitted, and the stored entry gets the default name checked below.
		add.inputField.text = "  ";
		Play.Press("RightArrow");
		Play.Press("Return");
		// The table that opens may be a download from before the upload; the name comes with the next.
		Play.Until(() => HighscoreManager.highScoresList.Length == 1);
		Assert.Equal("A Nony Moose", HighscoreManager.highScoresList[0].userName);
		Assert.Equal(GameState.State.HighScoreShow, GameState.Get());
	}

	[Fact]
	public void ARankingScoreIsStoredAndHighlightedAtItsRank() {
		LoadWithScores(("Ann", 50), ("Bob", 30), ("Cy", 10));
		EndGameWith(40);
		Play.Press("RightArrow");
		Play.Press("Return");
		Press("DownArrow", 3);
		Press("RightArrow", 9);
		Play.Press("Return");
		Assert.Equal(GameState.State.HighScoreShow, GameState.Get());
		Play.Until(() => HighscoreManager.highScoresList.Length == 4);
		// The 40 goes in second, above the first lower score.
		Assert.Equal(new[] { "Ann", "A", "Bob", "Cy" }, HighscoreManager.highScoresList.Select(e => e.userName));
		string[][] rows = Rows();
		// The new row is highlighted, with each of its texts wrapped in a colour tag.
		Assert.All(rows[1], text => Assert.StartsWith("<color=#", text));
		Assert.EndsWith(">40</color>", rows[1][2]);
		Assert.Equal(new[] { "1", "Ann", "50" }, rows[0]);

		// Opened at the end of a game, the table's H leads back to the game-over screen, not to
		// the title.
		Play.Press("H");
		Assert.Equal(GameState.State.GameOver, GameState.Get());
		Assert.True(Play.Find<GameStateManager>().textGameOver.activeInHierarchy);
	}

	[Fact]
	public void NewHighscoreCheckPlacesAboveTheFirstLowerScoreUpToFifty() {
		HighscoreManager manager = LoadWithScores(("Ann", 50), ("Bob", 30), ("Cy", 10));
		Assert.True(manager.NewHighscoreCheck(40));
		// lastHighScore is the index of the first lower score: 40 goes at 1, before Bob's 30, and
		// an equal 30 goes below Bob, at 2.
		Assert.Equal(1, HighscoreManager.lastHighScore);
		Assert.True(manager.NewHighscoreCheck(30));
		Assert.Equal(2, HighscoreManager.lastHighScore);
		Assert.True(manager.NewHighscoreCheck(5));
		// Lower than all three, it goes after the last while the list holds fewer than fifty.
		Assert.Equal(3, HighscoreManager.lastHighScore);
		Play.FullHighScores();
		Assert.False(manager.NewHighscoreCheck(5));
		// Fifty scores of 1000 leave no place, so the check fails and stores -1.
		Assert.Equal(-1, HighscoreManager.lastHighScore);
	}

	[Fact]
	public void TheDownloadStopsAtAHash() {
		LoadWithScores(("Ann", 50), ("#", 30), ("Bob", 10));
		// The name # ends the parse, so Bob, who comes after it, is dropped too.
		Assert.Equal(new[] { new HighScoreEntry("Ann", 50) }, HighscoreManager.highScoresList);
	}

	[Fact]
	public void WithNoServerTheDownloadPrintsItsErrorTheTableStaysAndAScoreStillRanks() {
		// Nothing listens on this fresh port, so the download fails.
		Environment.SetEnvironmentVariable("HIGHSCORE_URL", "http://127.0.0.1:" + FreePort() + "/");
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			Play.Load();
			Play.FullHighScores();
			HighScoreEntry[] scores = HighscoreManager.highScoresList;
			Play.Until(() => output.ToString().Contains("There was an error getting the high score: "));
			// A failed download keeps the same list object and the placeholder row.
			Assert.Same(scores, HighscoreManager.highScoresList);
			Assert.Equal(new[] { new[] { "", ". Fetching...", "" } }, Rows());
			HighscoreManager.highScoresList = null;
			EndGameWith(1);
		} finally {
			Console.SetOut(console);
		}
	}
}
