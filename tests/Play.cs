using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// drives the engine as the example's program does
public static class Play
{
	// a fresh engine (Application.Quit resets it) with the example's scenes
	public static void load(string scene)
	{
		// Application.Quit resets the static Engine, so each load starts empty and the scenes are
		// registered again.
		Application.Quit();
		Scenes.register();
		Engine.load(scene);
		// One frame runs so the scene is built before the test looks at it.
		Engine.frame();
	}

	public static void frames(int count)
	{
		for(int i = 0; i < count; i++)
			Engine.frame();
	}

	// holds an axis for some frames, then lets it go
	public static void hold(string axis, float value, int count)
	{
		Engine.setAxis(axis, value);
		frames(count);
		Engine.setAxis(axis, 0f);
	}

	public static GameObject[] named(string name)
	{
		return Engine.objects.Where(go => go.name == name).ToArray();
	}

	public static T[] all<T>() where T : Component
	{
		return Engine.objects.Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	public static GameObject player { get { return GameState.Instance.Player; } }

	// aims the mouse from the screen's middle (the player) toward a point
	public static void aim(Vector3 at)
	{
		Vector3 d = at - player.transform.position;
		// The player is at the screen middle (400, 300), at 100 pixels per unit: a target 2 right
		// and 1 up gives (600, 400).
		Engine.setMouse(400f + d.x * 100f, 300f + d.y * 100f);
	}
}
