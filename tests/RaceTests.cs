/*
 * Checks a full race on the track served from the stub web folder, following it from the countdown
 * through checkpoints and laps to the results and the PlayerPrefs outputs. It also covers path
 * wrapping, scenery choice, best lap storage, the mode defaults used when no menu ran, pause
 * timing, an empty track, and a few small calls. Most tests call Scenes.Run(3.5f) first, which
 * lets the countdown finish before Scenes.Drive completes the laps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : SceneTest
{
	[Fact]
	public void RaceFromTheBridgeRunsFromCountdownToResults()
	{
		GameDirector director = LoadRace();
		Scenes.Run(3.5f);
		GeneratePath path = director.path;
		// The player starts 11 path points before the first checkpoint. GetPoint wraps indices, so
		// a checkpoint near index 0 still gives a valid point.
		Assert.Equal(path.GetPoint(path.checkpoints[0].index - 11).center, director.playerCar.transform.position);
		Assert.True(director.isRacing);

		Scenes.Drive(director);
		// Splitting the log on the message gives one more piece than there are occurrences, hence
		// the minus one. Six checkpoints at 100 points each make the 600 checked below.
		Assert.Equal(6, Log.Split("GUI: CHECKPOINT COMPLETE 100 POINTS").Length - 1);
		Assert.Contains("GUI: LAP COMPLETE " + Helpers.FormatTimePrecise(director.lapTimes[0]), Log);
		Assert.Equal(600, director.gui.points);
		Assert.Equal(director.raceTime, PlayerPrefs.GetFloat("OutRaceTime"));
		Assert.Equal(director.lapTimes.Min(), PlayerPrefs.GetFloat("OutLapTime"));
		Assert.Equal(director.lapTimes.Min(), PlayerPrefs.GetFloat("BestLap:" + MainMenu.DataBaseTrackID));
		Assert.True(PlayerPrefs.HasKey("OutRaceCrashes") && PlayerPrefs.HasKey("OutRaceBoosts"));
		string[] ghost = PlayerPrefs.GetString("OutGhostData").Trim().Split('\n');
		// Ghost data is a "verify", tab, track hash header line followed by one line for each
		// ghost point that the racer recorded.
		Assert.Equal("verify\t" + director.bridge.track.hash, ghost[0]);
		Assert.Equal(director.playerCar.racer.ghostPoints.Count, ghost.Length - 1);
		Assert.True(director.gui.resultsShown);

		director.SetFinished();
		Assert.Equal(1, PlayerPrefs.GetInt("OutIsFinished"));
		Assert.Equal("UI_Loading", Application.levelToLoad);
		Assert.Contains("Flurry: Exit Single Race", Log);
	}

	[Fact]
	public void CheckpointsAreTakenInOrderFromTheSecondToTheFinishLine()
	{
		GameDirector director = LoadRace();
		Scenes.Run(3.5f);
		TrackPoint[] perLap = director.path.checkpoints;
		// The path's checkpoints are repeated once for each of the two laps.
		Assert.Equal(2 * perLap.Length, director.checkpoints.Length);
		// A lap starts at path checkpoint 1 and ends back at checkpoint 0, the finish line, so the
		// last entry is flagged as a lap.
		Assert.Same(perLap[1], director.checkpoints[0].trackPoint);
		Assert.Same(perLap[0], director.checkpoints.Last().trackPoint);
		Assert.True(director.checkpoints.Last().isLap);

		// Only the player's car completes a checkpoint.
		CheckpointTrigger trigger = (CheckpointTrigger)Object.FindObjectOfType(typeof(CheckpointTrigger));
		trigger.SendMessage("OnTriggerEnter", director.enemyCar[0].AddComponent<Collider>());
		Assert.Equal(0, director.currentCheckpoint);
		trigger.SendMessage("OnTriggerEnter", director.playerCar.GetComponent(typeof(Collider)));
		Assert.Equal(1, director.currentCheckpoint);
		// The completed trigger is destroyed, and the one found next already holds the second
		// checkpoint.
		Assert.False(trigger);
		Assert.Same(director.checkpoints[1], ((CheckpointTrigger)Object.FindObjectOfType(typeof(CheckpointTrigger))).checkpoint);
	}

	[Fact]
	public void PathPointsWrapAroundTheLoop()
	{
		GeneratePath path = LoadRace().path;
		// With 40 points, an index wraps into range: -1 gives 39, -11 gives 29 and 40 gives 0.
		Assert.Equal(40, path.points.Length);
		Assert.Same(path.points[39], path.GetPoint(-1));
		Assert.Same(path.points[29], path.GetPoint(-11));
		Assert.Same(path.points[0], path.GetPoint(40));
	}

	[Theory]
	[InlineData("Desert", "Desert Sky")]
	[InlineData("Nowhere", "Monaco Sky")]
	public void SceneryPicksItsEnvironmentElseTheFirst(string scenery, string skybox)
	{
		// A minimal track of two tab-separated control points. An unknown scenery name falls back
		// to the first environment, Monaco.
		PlayerPrefs.SetString("InTrackData", "0\t0\t0\n50\t0\t0\n");
		PlayerPrefs.SetString("InScenery", scenery);
		Scenes.Race();
		Engine.Load();
		Assert.Equal(skybox, RenderSettings.skybox.name);
	}

	[Fact]
	public void BestLapIsKeptUntilBeaten()
	{
		MainMenu.DataBaseTrackID = 7;
		// The best lap is keyed by MainMenu.DataBaseTrackID: a stored 1 second is not beaten and
		// stays, while a stored 100 is replaced by the fastest lap.
		PlayerPrefs.SetFloat("BestLap:7", 1);
		GameDirector director = LoadRace();
		Scenes.Run(3.5f);
		Scenes.Drive(director);
		Assert.Equal(1, PlayerPrefs.GetFloat("BestLap:7"));
		PlayerPrefs.SetFloat("BestLap:7", 100);
		director = LoadRace();
		Scenes.Run(3.5f);
		Scenes.Drive(director);
		Assert.Equal(director.lapTimes.Min(), PlayerPrefs.GetFloat("BestLap:7"));
	}

	[Fact]
	public void WithoutTheMenuASingleRaceRunsAndOtherModesSwitchTheEnemiesOff()
	{
		// No mode was set (SceneTest clears it), so the director fills in the defaults itself.
		Scenes.Race();
		Engine.Load();
		Assert.Equal("Single Race", MainMenu.Mode);
		Assert.Equal(2, GameDirector.use.laps);
		Assert.Equal(Scenes.Level, MainMenu.Track);
		Assert.True(GameDirector.use.enemyCar.All(car => car.active));
		foreach (string mode in new[] { "Time Trial", "Pass and Play" })
			Assert.True(LoadRace(mode).enemyCar.All(car => !car.active));
	}

	[Fact]
	public void PauseFreezesTheTimersUntilThreeRealSecondsAfterUnpause()
	{
		GameDirector director = LoadRace();
		// Pause at 4 s, let 1 s pass, then unpause. The pause GUI hides at once, but the timers
		// stay frozen for three real seconds: they still match at 2.5 s and have moved on by 3.5
		// s.
		Scenes.Run(4);
		director.Pause();
		float raceTime = director.raceTime, lapTime = director.lapTime;
		Scenes.Run(1);
		director.StartCoroutine(director.Unpause());
		Assert.False(director.gui.pauseShown);
		Scenes.Run(2.5f);
		Assert.Equal(raceTime, director.raceTime);
		Assert.Equal(lapTime, director.lapTime);
		Scenes.Run(1);
		Assert.False(director.isPaused);
		Assert.True(director.raceTime > raceTime);
	}

	[Fact]
	public void TrackWithoutControlPointsBuildsNothing()
	{
		// Empty track data logs a message and leaves no triggers, no ghosts and no race running,
		// even after 5 s.
		PlayerPrefs.SetString("InTrackData", string.Empty);
		GameDirector director = Scenes.Race();
		Engine.Load();
		Scenes.Run(5);
		Assert.Contains("No points found!", Log);
		Assert.Null(Object.FindObjectOfType(typeof(CheckpointTrigger)));
		Assert.Null(director.ghosts);
		Assert.False(director.isRacing);
	}

	[Fact]
	public void SmallCallsWriteTheFileStopTheMusicAndShowResultsOnZ()
	{
		GameDirector director = LoadRace();
		Scenes.Run(3.5f);
		Assert.True(director.music.isPlaying);
		// Only constructing the message stops the music; nothing else is called.
		new MessageStopAllSounds();
		Assert.False(director.music.isPlaying);
		Engine.Frame(0.1f, KeyCode.Z);
		Assert.True(director.gui.resultsShown);
		// WriteFile writes into the current directory, so the test switches to a fresh temporary
		// folder and expects a trailing newline in Race1.txt.
		string dir = System.IO.Directory.CreateTempSubdirectory().FullName;
		System.IO.Directory.SetCurrentDirectory(dir);
		director.WriteFile("data");
		Assert.Equal("data\n", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "Race1.txt")));
	}
}
