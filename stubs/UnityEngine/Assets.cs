// Stand-in for Unity's assets and media components that the game's scripts call: Sprite, Texture2D,
// TextAsset, AudioClip, AudioSource, Animator and Resources. No art ships: sprites and textures are
// blank placeholders that carry only a name, Resources.Load finds nothing, and AudioSource.Play
// prints the clip it plays.
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, PVRTC_RGB2 }

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
	}

	public class TextAsset : Object
	{
		public string text = "";

		public TextAsset() { }

		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play()
		{
			Console.WriteLine("♪ " + (clip ? clip.name : "(no clip)") + (volume != 1 ? " at volume " + volume.ToString("0.##") : ""));
		}
	}

	/// <summary>Keeps the state played; Stop leaves it as it is.</summary>
	public class Animator : Behaviour
	{
		public string state = "";

		public void Play(string stateName) { state = stateName; }

		public void Stop() { }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return null; }
	}
}
