/*
 * Checks how the menu's WebCalls turns stub server replies into scroll lists, PlayerPrefs,
 * MainMenu statics and broadcast messages. The tests cover scores, the Facebook profile and
 * friends, user tracks, leaderboards, track download, competition and code checks, and list
 * clearing. Each coroutine is run through Scenes.Call, and results are read back as item texts.
 * Messages that no object receives show up as log lines, which lets the competition test recover
 * their order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WebCallsTests : SceneTest
{
	readonly WebCalls web;

	public WebCallsTests()
	{
		// Set before the menu loads: GB names the country score list, and 1001 is the user whose
		// tracks and scores the stub serves.
		PlayerPrefs.SetString("Device_locale", "GB");
		PlayerPrefs.SetString("fb_id", "1001");
		web = Scenes.Menu();
	}

	/// <summary>
	/// Hands a WebCalls coroutine, together with the menu's WebCalls, to Scenes.Call.
	/// </summary>
	void Call(IEnumerator routine)
	{
		Scenes.Call(web, routine);
	}

	/// <summary>
	/// The list texts end with a newline, which is trimmed first so that the split yields no empty
	/// last item.
	/// </summary>
	string[] Items(UIScrollList list) { return Scenes.Texts(list).TrimEnd('\n').Split('\n'); }

	// A receiver of what WebCalls broadcasts, as the menu's screens would be.
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Records, in order of arrival, the arguments of both messages that WebCalls broadcasts.
		/// </summary>
		public List<object> got = new List<object>();
		void SetImageObject(GameObject profile) { got.Add(profile); }
		void GetImage(string url) { got.Add(url); }
	}

	[Fact]
	public void ScoresLoggedInShowMineFriendsCountryThenGlobal()
	{
		// Logging in through Facebook adds the player's own score and the friends section. Friend
		// 1003 has no score and shows dashes in place of a time.
		PlayerPrefs.SetInt("Facebook", 1);
		web.Friends.Push("1002");
		web.Friends.Push("1003");
		Call(web.getSpecificScores("7"));
		Assert.Equal(new[] { "MY SCORE", "sam.driver | 1:23:42", "FRIENDS SCORES", "Alex | 1:21:05", "1003 | -:--:--",
			"GB TOP SCORES", "1. rex | 1:19:10", "2. Alex | 1:21:05", "3. sam.driver | 1:23:42",
			"TOP SCORES", "1. max | 1:15:33", "2. rex | 1:19:10", "3. Alex | 1:21:05", "4. sam.driver | 1:23:42" }, Items(web.ScoreScrollList));
		Assert.True(WebCalls.ScoreDownloadComplete);
	}

	[Fact]
	public void CompetitionScoresStopAfterTheCountryList()
	{
		PlayerPrefs.SetInt("Facebook", 1);
		// Track "0" is the competition track: its list ends after the country scores, with no
		// friends and no global section.
		Call(web.getSpecificScores("0"));
		Assert.Equal(new[] { "MY SCORE", "sam.driver | 1:30:50", "GB TOP SCORES", "1. rex | 1:28:25", "2. Jo | 1:35:75" }, Items(web.ScoreScrollList));
	}

	[Fact]
	public void ScoresLoggedOutShowTheGlobalTopEmptyRowsOrStopOnAnError()
	{
		Call(web.getSpecificScores("7"));
		Assert.Equal("TOP SCORES", Items(web.ScoreScrollList)[0]);
		// One header and four score rows.
		Assert.Equal(5, web.ScoreScrollList.Count);

		Call(web.getSpecificScores("8"));
		// Track 8's reply fills ten empty rows after the header.
		Assert.Equal(Enumerable.Repeat("--- | -:--:--", 10), Items(web.ScoreScrollList).Skip(1));

		// A failed request logs the HTTP error and leaves the list empty, yet still marks the
		// download as complete.
		Call(web.getSpecificScores("99"));
		Assert.Contains("There was an error: 404 Not Found", Log);
		Assert.Equal(0, web.ScoreScrollList.Count);
		Assert.True(WebCalls.ScoreDownloadComplete);
	}

	[Fact]
	public void FacebookProfileIsStoredAndItsPictureBroadcast()
	{
		MainMenu.FacebookToken = "token";
		Call(web.getInfo());
		Assert.Equal(new[] { "1001", "sam.driver", "Sam", "GB", "sam_at_example.com" },
			new[] { "fb_id", "fb_username", "fb_first_name", "fb_locale", "fb_email" }.Select(key => PlayerPrefs.GetString(key)));

		// Fields missing from the JSON are stored as empty strings, and a locale such as "fr_FR"
		// keeps only its country part, "FR".
		web.ParseInfo("{\"id\":\"1003\",\"first_name\":\"Jo\",\"locale\":\"fr_FR\"}");
		Assert.Equal(new[] { string.Empty, string.Empty, "FR" }, new[] { "fb_username", "fb_email", "fb_locale" }.Select(key => PlayerPrefs.GetString(key)));

		Receiver receiver = web.gameObject.AddComponent<Receiver>();
		web.getPicture(web.picture);
		// The picture object is sent first, then a URL built from the id that ParseInfo stored
		// (1003) and the Facebook token.
		Assert.Equal(new object[] { web.picture, "https://graph.facebook.com/1003/picture?type=square&access_token=token" }, receiver.got);
	}

	[Fact]
	public void FriendsGetACircuitEachNamedAfterThem()
	{
		Call(web.GetFriends());
		// A friend whose reply has no name is listed under their id, as 1004 shows.
		Assert.Equal("1002 | alex.rally's\nCIRCUIT\n1003 | Jo's CIRCUIT\n1004 | 1004\n", Scenes.Texts(web.CircuitScrollList));
		Assert.Equal("1002", web.CircuitScrollList.GetItem(0).transform.Find("Button").GetComponent<WebUserCircuitInfo>().facebookID);
		Assert.Equal(3, web.Friends.length);

		Call(web.getFriendInfo("1003"));
		// The friend's JSON reply is logged as it arrives.
		Assert.Contains("FRIEND INFO: {\"first_name\":\"Jo\",\"id\":\"1003\"}", Log);
	}

	[Fact]
	public void UserTracksListCreatorNamePlayerRatingAndTime()
	{
		Call(web.getUserTrackList("1001"));
		Assert.EndsWith("| Sam | HarbourLoop | alex.rally | 4.5 | 1:21:05", Items(web.UserTrackScrollList)[0]);
		// A track with no creator, rating or time shows dash placeholders in those columns.
		Assert.EndsWith("| Sam | DesertRun | - - - | - . - | - : - - : - -", Items(web.UserTrackScrollList)[1]);
		WebUserTrackInfo info = web.UserTrackScrollList.GetItem(0).transform.Find("Button").GetComponent<WebUserTrackInfo>();
		// The location text is kept on the button exactly as the server sent it.
		Assert.Equal("Monoco", info.locationType);
	}

	[Fact]
	public void LeaderboardEntriesShowTheirTracksScoresWhenClicked()
	{
		MainMenu.CompetitionActive = true;
		Call(web.SetUpUserLeaderboards("1001"));
		// An active competition adds a COMPETITION header above the user's own tracks.
		Assert.Equal(new[] { "COMPETITION", "Sam Tracks", "HarbourLoop", "DesertRun" }, Items(web.LeaderScrollList));
		((UIButton)web.LeaderScrollList.GetItem(2).transform.Find("Button_Leader").GetComponent(typeof(UIButton))).Click();
		Scenes.Run(1);
		Assert.Equal("1. max | 1:15:33", Items(web.ScoreScrollList)[1]);
	}

	[Fact]
	public void UserTrackDownloadSetsTheRaceUpAndRefusesABadLocation()
	{
		// This malformed request logs an error and stores no track data.
		Call(web.SetUpUserTrack("a/b:9:1001:Sam:x:0:0:0:Desert"));
		Assert.Contains("DOWNLOAD TRACK ERROR: invalid track location", Log);
		Assert.False(PlayerPrefs.HasKey("InTrackData"));

		// Colon-separated fields give the track name, database id 7, user id, circuit owner and
		// location. "Monoco" becomes "Monaco" scenery, and the track data holds four control
		// points.
		Call(web.SetUpUserTrack("HarbourLoop:7:1001:Sam:alex.rally:81.05:9:2:Monoco"));
		Assert.Equal(4, new DataTrack(PlayerPrefs.GetString("InTrackData")).controlPoints.Length);
		Assert.Equal(new[] { "mode_preview", "HarbourLoop", "Monaco" }, new[] { "InMode", "InTrackName", "InScenery" }.Select(key => PlayerPrefs.GetString(key)));
		Assert.Equal(7, MainMenu.DataBaseTrackID);
		Assert.Equal("Sam", MainMenu.Circuit);
		Assert.Equal("HarbourLoop", MainMenu.Track);
	}

	[Fact]
	public void CompetitionAndCodesSendTheirMessages()
	{
		Call(web.GetCompetition());
		Assert.True(MainMenu.CompetitionActive);
		Assert.Equal(new object[] { "Grand Prix Cup", 5, 7, 90, 1, "The code is on your ticket (iOS)" }, new object[] { MainMenu.CompetitionTitle,
			MainMenu.CompetitionID, MainMenu.CompetitionTrackID, MainMenu.Competition_TargetTime, MainMenu.Competition_CodeRequired, MainMenu.Competition_CodeEntryScreenBody_IOS });
		// A debug build turns the competition off on the next download.
		MainMenu.DebugBuild = true;
		Call(web.GetCompetition());
		Assert.False(MainMenu.CompetitionActive);

		// A director is needed as the target for the code replies. Each message that nothing
		// handles is logged as "... has no receiver!", and its second word is the message name.
		GameDirector.use = Engine.Prefab(new GameObject("Director")).AddComponent<GameDirector>();
		foreach (IEnumerator call in new[] { web.BonusCode("WIN1"), web.BonusCode("USED1"), web.BonusCode("NONE"),
			web.CompetitionCode("NONE"), web.CompetitionCode("USED1"), web.CompetitionCode("COMP3"), web.CompetitionCode("COMP1"), web.Competition_NoCode() })
			Call(call);
		string[] sent = Log.Split('\n').Where(line => line.EndsWith(" has no receiver!")).Select(line => line.Split(' ')[1]).ToArray();
		// The first three names come from the two GetCompetition calls above, and the rest come
		// from the code calls in the order they were made.
		Assert.Equal(new[] { "CompetitionDownloaded", "SetUpLeaderboards", "SetUpLeaderboards", "WinningCode", "CodePreviouslyWon", "CodeTryAgain",
			"CodeError1", "CodeError2", "CodeSuccess", "CodeSuccess", "Success_NoCode" }, sent);
		// These values are left by the last code reply that set them.
		Assert.Equal(new[] { "true", "GB", "store", "0" }, new[] { MainMenu.Competition_CodeValid, MainMenu.Competition_CodeCountry, MainMenu.Competition_CodeOrigin, MainMenu.Competition_CodeUsed });
	}

	[Fact]
	public void ClearingLeavesTheListsAsTheLoopsSay()
	{
		// Two friend downloads and a circuit check leave five items. Clearing leaves two of them
		// and empties Friends.
		Call(web.GetFriends());
		Call(web.GetFriends());
		web.CircuitCheck();
		Assert.Equal(5, web.CircuitScrollList.Count);
		web.ClearCircuits();
		Assert.Equal(2, web.CircuitScrollList.Count);
		Assert.Equal(0, web.Friends.length);

		Call(web.SetUpUserLeaderboards("1001"));
		Call(web.SetUpUserLeaderboards("1001"));
		Call(web.getSpecificScores("7"));
		// Clearing after two leaderboard setups and one score download leaves four leaderboard
		// items and no score rows.
		web.ClearLeaderboard();
		Assert.Equal(4, web.LeaderScrollList.Count);
		Assert.Equal(0, web.ScoreScrollList.Count);
	}
}
