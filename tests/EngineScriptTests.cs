/*
 * Checks the engine-facing race scripts in four ways: analytics sessions around pause and quit,
 * per-renderer render queues, tracker handler registration, and the editor gizmo icon. Each test
 * loads the race through SceneTest.LoadRace, pushes engine messages with Engine.Frame or
 * Engine.SendToAll, and then reads either the captured console log or the components themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Part 2's scripts and the editor icon, in the race scene.
public class EngineScriptTests : SceneTest
{
	[Fact]
	public void FlurrySessionEndsOnPauseAndQuitAndStartsOnResume()
	{
		LoadRace();
		Engine.Frame();
		Engine.SendToAll("OnApplicationPause", true);
		Engine.SendToAll("OnApplicationPause", false);
		Engine.SendToAll("OnApplicationQuit");
		// Each matching log line is split on spaces and its third word is kept, so "Flurry:
		// session started" gives "started". The expected order is one start after the first frame,
		// one end on pause, one start on resume and one end on quit.
		Assert.Equal(new[] { "started", "ended", "started", "ended" },
			Log.Split('\n').Where(line => line.StartsWith("Flurry: session")).Select(line => line.Split(' ')[2]));
	}

	[Fact]
	public void RenderQueueOffsetGoesOnEachRenderersOwnMaterial()
	{
		LoadRace();
		Engine.Frame();
		Renderer[] renderers = ((SetRenderQueue)Object.FindObjectOfType(typeof(SetRenderQueue))).GetComponentsInChildren<Renderer>();
		// Both renderers read 2005 from their own material while the shared material still reads
		// 2000, so the offset is applied to per-renderer copies and the shared asset stays
		// unchanged.
		Assert.Equal(new[] { 2005, 2005 }, renderers.Select(r => r.material.renderQueue));
		Assert.NotSame(renderers[0].material, renderers[1].material);
		Assert.Equal(2000, renderers[0].sharedMaterial.renderQueue);
	}

	[Fact]
	public void TrackerHandlerRegistersOnlyWithATrackerOnItsObject()
	{
		LoadRace();
		TrackerEventHandler alone = new GameObject("No Tracker").AddComponent<TrackerEventHandler>();
		Engine.Frame();
		QCARBehaviour tracker = (QCARBehaviour)Object.FindObjectOfType(typeof(QCARBehaviour));
		Assert.Equal(new[] { tracker.GetComponent<TrackerEventHandler>() }, tracker.handlers);
		// Unity's object truth test shows that the handler on an object without a tracker still
		// exists; it is only missing from the tracker's handlers.
		Assert.True(alone);
	}

	[Fact]
	public void HelperIconIsDrawnAtItsPosition()
	{
		LoadRace();
		Engine.SendToAll("OnDrawGizmos");
		Assert.Contains("Gizmos: icon helperBlue.tif at (5.0, 0.0, 5.0)", Log);
	}
}
