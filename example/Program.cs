// The example: the menu's web calls against the stand-in servers (WWW_ROOT, see README.md), then a
// race on the track downloaded there, then the competition entry. Arguments: a mode ("Time Trial",
// "Pass and Play"; none: Single Race) and "manual" for the hand-placed track.
using System;
using System.Linq;
using UnityEngine;

string mode = args.FirstOrDefault(a => a != "manual");

Console.WriteLine("== Menu");
// These preferences and the token are set before Scenes.Menu, so every call below can read them.
PlayerPrefs.SetInt("Facebook", 1);
PlayerPrefs.SetString("Device_locale", "GB");
MainMenu.FacebookToken = "example-token";
WebCalls web = Scenes.Menu();
// Each Call starts the routine on web and runs ten frames of 0.1 s before the next line.
Call(web.GetCompetition());
Call(web.getInfo());
web.getPicture(web.picture);
Call(web.GetFriends());
Call(web.getFriendInfo("1002"));
Console.WriteLine("-- Friends' circuits\n" + Scenes.Texts(web.CircuitScrollList));
Call(web.SetUpUserLeaderboards(PlayerPrefs.GetString("fb_id")));
Console.WriteLine("-- Leaderboards\n" + Scenes.Texts(web.LeaderScrollList));
((UIButton)web.LeaderScrollList.GetItem(2).transform.Find("Button_Leader").GetComponent(typeof(UIButton))).Click();
// The click's handler starts its own coroutine, so ten frames run before the scores are read.
Scenes.Run(1);
// Index 2 of the leaderboard lines is the entry whose button was clicked.
Console.WriteLine("-- Scores of " + Scenes.Texts(web.LeaderScrollList).Split('\n')[2] + "\n" + Scenes.Texts(web.ScoreScrollList));
Call(web.getUserTrackList(PlayerPrefs.GetString("fb_id")));
Console.WriteLine("-- User tracks\n" + Scenes.Texts(web.UserTrackScrollList));
web.CircuitCheck();
web.ClearLeaderboard();
web.ClearCircuits();
Console.WriteLine("After clean-up: " + web.CircuitScrollList.Count + " circuits, " + web.LeaderScrollList.Count + " leaderboards, " + web.ScoreScrollList.Count + " scores");
// TrackInfo of the first listed user track is the text that SetUpUserTrack receives.
WebUserTrackInfo track = (WebUserTrackInfo)web.UserTrackScrollList.GetItem(0).transform.Find("Button").GetComponent(typeof(WebUserTrackInfo));
Call(web.SetUpUserTrack(track.TrackInfo));
Console.WriteLine("Downloaded " + PlayerPrefs.GetString("InTrackName") + " (" + PlayerPrefs.GetString("InScenery") + "), track id " + MainMenu.DataBaseTrackID);

MainMenu.Mode = mode;
MainMenu.Laps = 2;
GameDirector director = Race();
// Reading material gives each renderer its own copy, so the line shows the shared queue beside the
// copies' queues.
SetRenderQueue sign = (SetRenderQueue)UnityEngine.Object.FindObjectOfType(typeof(SetRenderQueue));
Console.WriteLine("Sign: shared material queue " + sign.GetComponentsInChildren<Renderer>()[0].sharedMaterial.renderQueue + ", own queues " + string.Join(", ", sign.GetComponentsInChildren<Renderer>().Select(r => r.material.renderQueue)));
QCARBehaviour tracker = (QCARBehaviour)UnityEngine.Object.FindObjectOfType(typeof(QCARBehaviour));
Console.WriteLine("Tracker event handlers registered: " + tracker.handlers.Count);
// SendToAll calls the method on every component of every scene object that has it, active or not.
Engine.SendToAll("OnDrawGizmos");
Engine.SendToAll("OnApplicationPause", true);
Engine.SendToAll("OnApplicationPause", false);
director.WriteFile("example");
// Constructing the message is what sends it.
new MessageStopAllSounds();
Console.WriteLine("Music playing: " + director.music.isPlaying);
// One frame with Z held: GetKeyDown(KeyCode.Z) is true only during it.
Engine.Frame(0.1f, KeyCode.Z);
director.SetFinished();
// levelToLoad holds a string for a load by name and an int for a load by index. This test is true
// only when an index equal to loadedLevel was requested; a name never matches.
if (Equals(Application.levelToLoad, Application.loadedLevel))
{
	Console.WriteLine("== Next player");
	director = Race();
	// Instantiate appends (Clone) to the name, and Find returns the first active object with it.
	GhostRacer ghost = (GhostRacer)GameObject.Find("Ghost(Clone)").GetComponent(typeof(GhostRacer));
	Console.WriteLine("Player 1's ghost: " + ghost.data.points.Count + " points, now at " + ghost.transform.position);
	director.SetFinished();
}
Engine.SendToAll("OnApplicationQuit");

Console.WriteLine("== Competition entry");
web = Scenes.Menu();
Call(web.BonusCode("WIN1"));
Call(web.BonusCode("USED1"));
Call(web.BonusCode("NONE"));
Call(web.CompetitionCode("USED1"));
Call(web.CompetitionCode("COMP1"));
Call(web.Competition_NoCode());

// web is captured, not copied, so after it is reassigned these calls go to the new menu's
// WebCalls.
void Call(System.Collections.IEnumerator routine)
{
	Scenes.Call(web, routine);
}

GameDirector Race()
{
	Console.WriteLine("== Race, level " + Scenes.Level + (args.Contains("manual") ? ", hand-placed track" : string.Empty));
	// The scene is built but not yet awake; Engine.Load then runs Awake on each active behaviour.
	GameDirector race = Scenes.Race(args.Contains("manual"));
	Engine.Load();
	Console.WriteLine(MainMenu.Mode + ", " + race.laps + " laps on " + MainMenu.Track + ", enemy cars active: " + string.Join(", ", race.enemyCar.Select(e => e.active)));
	// Forty frames of 0.1 s. The race then pauses for ten frames, Unpause starts, and race time is
	// compared twenty frames later.
	Scenes.Run(4);
	race.Pause();
	float raceTime = race.raceTime;
	Scenes.Run(1);
	race.StartCoroutine(race.Unpause());
	Scenes.Run(2);
	Console.WriteLine("Paused for 3 s: race time " + raceTime + " -> " + race.raceTime);
	Scenes.Run(1.5f);
	Console.WriteLine("Resumed: race time " + race.raceTime);
	Scenes.Drive(race);
	// GetFloat gives 0 for a key that is missing or holds no float.
	foreach (string key in new[] { "OutRaceTime", "OutLapTime", "BestLap:" + MainMenu.DataBaseTrackID, Scenes.Level + "Best" })
		Console.WriteLine(key + " = " + PlayerPrefs.GetFloat(key));
	Console.WriteLine("OutRaceCrashes = " + PlayerPrefs.GetInt("OutRaceCrashes") + ", OutRaceBoosts = " + PlayerPrefs.GetInt("OutRaceBoosts"));
	// material makes each ghost's own copy the first time it is read, under the shared material's
	// name.
	Console.WriteLine("Ghosts: " + string.Join(", ", race.ghosts.Select(g => g.visual.material.name + " at " + g.transform.position)));
	return race;
}
