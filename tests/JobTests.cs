using System.Linq;
using UnityEngine;
using Xunit;

// one test a job of JOBS.md, through the example's scenes
public class JobTests
{
	[Fact]
	public void J01MainMenuDrawsTitleAndLoadsEachLevelOrQuits()
	{
		string[] levels = { "Level 1", "mapGenTest", "Level 2", "level02", "Level 3", "level03" };
		for(int i = 0; i < levels.Length; i += 2)
		{
			Play.load("menu");
			Assert.Contains(("Box", "MAZURKA"), Engine.drawn.Select(d => (d.kind, d.text)));
			Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Quit" }, Engine.drawn.Where(d => d.kind == "Button").Select(d => d.text));
			Program.click(levels[i]);
			Play.frames(1);
			Assert.Equal(levels[i + 1], Engine.level);
			Assert.Equal(0, Engine.errors);
		}
		Play.load("menu");
		Engine.quit = false;
		Program.click("Quit");
		Play.frames(1);
		Assert.True(Engine.quit);
		Assert.Empty(Engine.objects);
	}
}
