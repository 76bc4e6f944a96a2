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
		Application.Quit();
		Scenes.register();
		Engine.load(scene);
		Engine.frame();
	}

	public static void frames(int count)
	{
		for(int i = 0; i < count; i++)
			Engine.frame();
	}

	public static GameObject[] named(string name)
	{
		return Engine.objects.Where(go => go.name == name).ToArray();
	}

	public static GameObject player { get { return GameState.Instance.Player; } }
}
