/*
 * Checks ghost replays in three cases: debug ghost files assigned before load, the ghost recorded
 * by the first Pass and Play player, and hand-placed checkpoint markers together with the
 * per-level best lap kept in PlayerPrefs. The first two tests need a second Scenes.Race and
 * Engine.Load, which stand for the reload that the game requests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GhostTests : SceneTest
{
	[Fact]
	public void DebugGhostsReplayTheirRunsWithMaterialsInACycle()
	{
		GameDirector director = Scenes.Race();
		director.debugGhosts = new[] { new TextAsset(Scenes.Ghost(0)), new TextAsset(Scenes.Ghost(3)), new TextAsset(Scenes.Ghost(6)) };
		Engine.Load();
		Scenes.Run(5.5f);
		// Three ghosts and two ghost materials, so the materials repeat in a cycle: blue, red,
		// blue.
		Assert.Equal(new[] { "Ghost Blue", "Ghost Red", "Ghost Blue" }, director.ghosts.Select(g => g.visual.material.name));
		for (int i = 0; i < 3; i++)
			Assert.Equal(i * 3 + (int)director.raceTime * 5, director.ghosts[i].transform.position.x);
	}

	[Fact]
	public void PassAndPlayRacesTheSecondPlayerAgainstTheFirst()
	{
		GameDirector director = LoadRace("Pass and Play");
		Scenes.Run(3.5f);
		Scenes.Drive(director);
		director.SetFinished();
		// When the first player finishes, the current level is requested again, so the second
		// player races on the same scene.
		Assert.Equal(Application.loadedLevel, Application.levelToLoad);
		string[] recorded = PlayerPrefs.GetString("OutGhostData").Trim().Split('\n');

		director = Scenes.Race();
		Engine.Load();
		GhostRacer ghost = GameObject.Find("Ghost(Clone)").GetComponent<GhostRacer>();
		// The first line of the recorded ghost data is a header, so there is one stored point for
		// each line after it.
		Assert.Equal(recorded.Length - 1, ghost.data.points.Count);
		Scenes.Run(8);
		// The ghost must sit exactly on the last recorded point not later than raceTime, with no
		// blending toward the next point.
		DataGhostPoint at = ghost.data.points.Cast<DataGhostPoint>().Last(p => p.time <= director.raceTime);
		Assert.Equal(at.position, ghost.transform.position);
		Scenes.Drive(director);
		director.SetFinished();
		Assert.Equal("UI_Loading", Application.levelToLoad);
	}

	[Fact]
	public void HandPlacedTrackUsesItsMarkersAndKeepsTheLevelsBestLapUntilBeaten()
	{
		GameDirector director = LoadRace("Single Race", handPlaced: true);
		Scenes.Run(0.1f);
		Assert.True(director.manualCheckpoints.All(marker => !marker.gameObject.active));
		Transform trigger = ((CheckpointTrigger)Object.FindObjectOfType(typeof(CheckpointTrigger))).transform;
		Assert.Equal(new Vector3(40, 0, 30), trigger.position);
		// Expected yaw of 135 degrees, written as 45 plus a 90 degree turn.
		Assert.Equal(45 + 90, trigger.eulerAngles.y);
		Scenes.Run(3.5f);
		Scenes.Drive(director);
		Assert.Equal(2, director.currentLap);
		Assert.Equal(director.lapTimes.Min(), PlayerPrefs.GetFloat(Scenes.Level + "Best"));
		// Set a best of 1 second, which no driven lap beats, so the stored value must survive the
		// second race.
		PlayerPrefs.SetFloat(Scenes.Level + "Best", 1);
		director = LoadRace("Single Race", handPlaced: true);
		Scenes.Run(3.5f);
		Scenes.Drive(director);
		Assert.Equal(1, PlayerPrefs.GetFloat(Scenes.Level + "Best"));
	}
}
