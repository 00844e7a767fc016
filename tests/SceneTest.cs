using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, fresh PlayerPrefs and no menu, and reads what was logged.
public abstract class SceneTest : IDisposable
{
	protected static readonly string Web = FindWeb(AppContext.BaseDirectory);
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("WWW_ROOT", Web);
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		MainMenu.Mode = null;
		MainMenu.DebugBuild = MainMenu.CompetitionActive = false;
		Time.timeScale = 1;
		Console.SetOut(log);
	}

	protected string Log { get { return log.ToString(); } }

	public void Dispose() { Console.SetOut(console); }

	// A race on the track from the stand-in server, as the bridge hands it over.
	protected static GameDirector LoadRace(string mode = "Single Race", bool handPlaced = false)
	{
		PlayerPrefs.SetString("InTrackData", File.ReadAllText(Path.Combine(Web, "localhost/uploads/1001/HarbourLoop.txt")));
		PlayerPrefs.SetString("InScenery", "Monaco");
		MainMenu.Mode = mode;
		MainMenu.Laps = 2;
		GameDirector director = Scenes.Race(handPlaced);
		Engine.Load();
		return director;
	}

	static string FindWeb(string dir)
	{
		string web = Path.Combine(dir, "stubs", "web");
		return Directory.Exists(web) ? web : FindWeb(Path.GetDirectoryName(dir));
	}
}
