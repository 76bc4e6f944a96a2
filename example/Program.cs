// The host: loads a scene (default "menu") and runs frames driven by commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Invariant culture makes float.Parse and the F2 formats use a dot whatever the machine's
		// locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Registration must come before the first load, because Engine.load looks the name up in
		// Engine.scenes and logs an error for an unknown one.
		Scenes.register();
		Engine.load(args.Length > 0 ? args[0] : "menu");
		string line;
		// Ends at the end of input, or once Application.Quit has set Engine.quit, which is tested
		// before each read.
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Text after '#' is dropped and runs of spaces collapse, so "frames 60 # a second"
			// gives ["frames", "60"] and a comment-only line gives no words.
			string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if(words.Length == 0)
					continue;
				else if(words[0] == "frames")
				{
					// Quit is also checked between frames, so it cuts a long batch short.
					for(int n = int.Parse(words[1]); n > 0 && !Engine.quit; n--)
						Engine.frame();
				}
				else if(words[0] == "axis")
					Engine.setAxis(words[1], float.Parse(words[2]));
				else if(words[0] == "key")
					Engine.pressKey(Enum.Parse<KeyCode>(words[1]));
				else if(words[0] == "mouse")
					Engine.setMouse(float.Parse(words[1]), float.Parse(words[2]));
				else if(words[0] == "click")
					click(string.Join(" ", words, 1, words.Length - 1));
				else if(words[0] == "show")
					show();
				else
					Console.WriteLine("unknown command: " + words[0]);
			}
			catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				// A missing argument (IndexOutOfRangeException), a bad number (FormatException) or
				// an unknown key name (ArgumentException) lands here; other exceptions end the
				// program.
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	// the middle of the button drawn with that label in the last frame
	public static void click(string label)
	{
		// Engine.drawn holds what the last frame's OnGUI recorded, and the first matching button
		// wins. The click only acts when a later frame's GUI.Button finds the point inside its
		// rect, so a frames command must follow. A rect (10, 20, 100, 30) is clicked at (60, 35).
		foreach((string kind, Rect rect, string text) in Engine.drawn)
		{
			if(kind == "Button" && text == label)
			{
				Engine.click(rect.center);
				return;
			}
		}
		Console.WriteLine("no button: " + label);
	}

	static void show()
	{
		Console.WriteLine("level " + Engine.level + ", time " + Time.timeSinceLevelLoad.ToString("F2"));
		int others = 0;
		GameState gs = null;
		foreach(GameObject go in Engine.objects)
		{
			gs = gs ?? go.GetComponent<GameState>();
			// Objects with no script, collider, body or audio are only counted.
			if(go.GetComponent<MonoBehaviour>() == null && go.collider2D == null && go.GetComponent<Rigidbody2D>() == null && go.GetComponent<AudioSource>() == null)
			{
				others++;
				continue;
			}
			string text = "  " + go.name + " [" + go.tag + "] (" + go.transform.position.x.ToString("F2") + ", " + go.transform.position.y.ToString("F2") + ")";
			Health health = go.GetComponent<Health>();
			if(health != null)
				text += " HP " + health.HP + "/" + health.maxHP;
			if(go.GetComponent<Light>() != null)
				text += " light " + go.GetComponent<Light>().color;
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if(sr != null && sr.sprite != null && sr.sprite.name != "")
				text += " sprite " + sr.sprite.name;
			// eulerAngles lies in 0..360, so a turn of -10 degrees prints as 350.
			float rotation = go.transform.rotation.eulerAngles.z;
			if(rotation != 0)
				text += " rotation " + rotation.ToString("F0");
			if(sr != null && sr.color.a < 1)
				text += " alpha " + sr.color.a.ToString("F2");
			foreach(AudioSource audio in go.GetComponents<AudioSource>())
			{
				if(audio.isPlaying)
					text += " plays " + audio.clip.name;
			}
			Console.WriteLine(text);
		}
		Console.WriteLine("  and " + others + " other objects (tiles)");
		if(gs != null)
		{
			Console.WriteLine("GameState: paused " + gs.isPaused + ", playerSound " + gs.playerSound.ToString("F2"));
			// objectives is private, so it is read by reflection; the field must exist and hold an
			// IDictionary<string, bool>.
			IDictionary<string, bool> objectives = (IDictionary<string, bool>)typeof(GameState).GetField("objectives", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gs);
			foreach(KeyValuePair<string, bool> objective in objectives)
				Console.WriteLine("  objective " + objective.Key + " = " + objective.Value);
			foreach(GameObject waypoint in gs.getAllWaypoints())
				Console.WriteLine("  " + waypoint.name + " (" + waypoint.transform.position.x.ToString("F2") + ", " + waypoint.transform.position.y.ToString("F2") + ")");
		}
		foreach((string kind, Rect rect, string text) in Engine.drawn)
			Console.WriteLine("GUI " + kind + " " + rect + " \"" + text + "\"");
		Console.WriteLine("errors " + Engine.errors);
	}
}
