// Stand-in for the Unity engine: assets and the components that only hold them (sprites, materials, lights,
// animator, audio, camera) and Resources.Load. Nothing is drawn or heard. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;
using StbImageSharp;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// pixels in rows from the bottom up
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for(int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			colors.CopyTo(pixels, 0);
		}

		/// <summary>
		/// Empty here; Unity's Apply uploads the pixel changes to the graphics card.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is ignored here, unlike Unity, where it sets the sprite's pivot.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Renderer : Component
	{
		Material shared;
		public string sortingLayerName = "Default";

		// made when first asked for, as Unity does
		public Material material
		{
			get { return shared = shared ?? new Material(); }
			set { shared = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Component
	{
		public Color color = Color.white;
	}

	// keeps the parameters it is given
	public class Animator : Component
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.ContainsKey(name) ? (int)parameters[name] : 0; }
		public bool GetBool(string name) { return parameters.ContainsKey(name) && (bool)parameters[name]; }
	}

	// plays for the clip's length (for ever when looping); no clip, no playing
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float started;

		public bool isPlaying { get { return playing && clip != null && (loop || Engine.time - started < clip.length); } }

		public void Play()
		{
			playing = true;
			started = Engine.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	// orthographic, size 5 (Unity's default)
	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 10f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	// Resources/<path> beside the program: .txt, .png (a sprite), .wav, .mat
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if(!loaded.TryGetValue(path, out asset))
				loaded[path] = asset = read(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object read(string file)
		{
			Object asset = null;
			if(File.Exists(file + ".txt"))
				asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
			else if(File.Exists(file + ".png"))
			{
				ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file + ".png"), ColorComponents.RedGreenBlueAlpha);
				Texture2D texture = new Texture2D(image.Width, image.Height);
				Color[] pixels = new Color[image.Width * image.Height];
				for(int i = 0; i < pixels.Length; i++)
				{
					int source = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
					pixels[i] = new Color(image.Data[source] / 255f, image.Data[source + 1] / 255f, image.Data[source + 2] / 255f, image.Data[source + 3] / 255f);
				}
				texture.SetPixels(pixels);
				asset = Sprite.Create(texture, new Rect(0f, 0f, image.Width, image.Height), new Vector2(0.5f, 0.5f));
			}
			else if(File.Exists(file + ".wav"))
			{
				using(WaveFileReader reader = new WaveFileReader(file + ".wav"))
					asset = new AudioClip { length = (float)reader.TotalTime.TotalSeconds };
			}
			else if(File.Exists(file + ".mat"))
				asset = new Material();
			if(asset != null)
				asset.name = Path.GetFileName(file);
			return asset;
		}
	}
}
