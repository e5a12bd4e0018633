// Stand-in for Unity assets: Resources (files under Engine.ResourcesRoot, prefabs from the host), TextAsset, Texture2D with a real PNG codec, Sprite, AudioClip, AudioSource, AudioListener, Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		internal static void Forget(string path)
		{
			foreach (var k in cache.Keys.Where(k => path == null || k.Item1 == path).ToList()) cache.Remove(k);
		}

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var hit) && hit != null) return hit;
			Object r = null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = LoadPrefab(path);
				r = type == typeof(Object) || type == typeof(GameObject) ? go : go?.GetComponent(type);
			}
			string file = Path.Combine(Engine.ResourcesRoot, path);
			// Only .txt, .csv, .json and .bytes files become TextAssets here, while Unity also
			// imports others such as .xml and .yaml.
			if (r == null && (type == typeof(Object) || type == typeof(TextAsset)))
			{
				var f = new[] { ".txt", ".csv", ".json", ".bytes" }.Select(e => file + e).FirstOrDefault(File.Exists);
				if (f != null) r = new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			}
			if (r == null && File.Exists(file + ".png"))
			{
				if (type == typeof(Object) || type == typeof(Texture2D)) r = LoadTexture(file + ".png");
				else if (type == typeof(Sprite)) r = LoadSprite(file + ".png");
			}
			// Only WAV files become clips here, and only their length is read. No samples are
			// decoded, unlike Unity.
			if (r == null && (type == typeof(Object) || type == typeof(AudioClip)) && File.Exists(file + ".wav"))
				r = AudioClip.FromWav(file + ".wav");
			if (r != null) cache[(path, type)] = r;
			return r;
		}

		/// <summary>
		/// Only Sprite gives results here. For any other T this returns an empty array, unlike
		/// Unity, which returns every asset of that type at the path. A PNG file yields one sprite
		/// of the whole image, not the sub-sprites Unity cuts from a sheet. A folder yields one
		/// sprite per PNG, ordered by ordinal file name.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(Sprite)) return new T[0];
			string dir = Path.Combine(Engine.ResourcesRoot, path);
			if (!Directory.Exists(dir))
				return Load<Sprite>(path) is T one ? new[] { one } : new T[0];
			return Directory.GetFiles(dir, "*.png").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
				.Select(f => Load<Sprite>(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f))).OfType<T>().ToArray();
		}

		static GameObject LoadPrefab(string path)
		{
			if (cache.TryGetValue((path, typeof(GameObject)), out var hit) && hit != null) return (GameObject)hit;
			GameObject go = null;
			if (Engine.prefabs.TryGetValue(path, out var build)) go = Engine.Prefab(build);
			else if (Engine.PrefabResolver != null) go = Engine.Prefab(() => Engine.PrefabResolver(path));
			if (go != null) cache[(path, typeof(GameObject))] = go;
			return go;
		}
		static Texture2D LoadTexture(string file)
		{
			var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
			return t.LoadImage(File.ReadAllBytes(file)) ? t : null;
		}
		static Sprite LoadSprite(string file)
		{
			var t = LoadTexture(file);
			return t == null ? null : Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Object
	{
		int w, h;
		Color32[] px;   // bottom row first, as Unity
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
			px = new Color32[w * h];
		}
		public int width => w;
		public int height => h;
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Does nothing here, while in Unity it uploads pixel changes to the GPU.
		/// </summary>
		public void Apply() { }

		// The stand-in has no renderer: the screen reads as white.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < w && destY + y < h) px[(destY + y) * w + destX + x] = new Color32(255, 255, 255, 255);
		}

		public byte[] EncodeToPNG()
		{
			var raw = new byte[h * (w * 4 + 1)];
			for (int y = 0; y < h; y++)
			{
				int o = y * (w * 4 + 1) + 1;
				for (int x = 0; x < w; x++)
				{
					var c = px[(h - 1 - y) * w + x];
					raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, w); BE(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>
		/// Decodes only 8-bit, non-interlaced PNG and returns false for anything else, including
		/// JPG, which Unity's LoadImage accepts.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				if (data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
				int pos = 8, nw = 0, nh = 0, depth = 0, type = 0;
				byte[] pal = null;
				var idat = new MemoryStream();
				while (pos + 8 <= data.Length)
				{
					int len = RBE(data, pos);
					string kind = Encoding.ASCII.GetString(data, pos + 4, 4);
					int d = pos + 8;
					if (kind == "IHDR")
					{
						nw = RBE(data, d); nh = RBE(data, d + 4); depth = data[d + 8]; type = data[d + 9];
						if (depth != 8 || data[d + 12] != 0) return false;
					}
					else if (kind == "PLTE") pal = data.Skip(d).Take(len).ToArray();
					else if (kind == "IDAT") idat.Write(data, d, len);
					else if (kind == "IEND") break;
					pos = d + len + 4;
				}
				int ch = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
				if (ch == 0 || nw <= 0 || nh <= 0 || (type == 3 && pal == null)) return false;
				idat.Position = 0;
				var raw = new MemoryStream();
				using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
				var b = raw.ToArray();
				int stride = nw * ch;
				var cur = new byte[stride];
				var prev = new byte[stride];
				var res = new Color32[nw * nh];
				for (int y = 0; y < nh; y++)
				{
					int o = y * (stride + 1), f = b[o];
					Array.Copy(b, o + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= ch ? cur[i - ch] : 0, up = prev[i], c = i >= ch ? prev[i - ch] : 0;
						cur[i] = (byte)(cur[i] + f switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => Paeth(a, up, c), _ => 0 });
					}
					for (int x = 0; x < nw; x++)
					{
						int i = x * ch;
						res[(nh - 1 - y) * nw + x] = type switch
						{
							0 => new Color32(cur[i], cur[i], cur[i], 255),
							2 => new Color32(cur[i], cur[i + 1], cur[i + 2], 255),
							3 => new Color32(pal[cur[i] * 3], pal[cur[i] * 3 + 1], pal[cur[i] * 3 + 2], 255),
							4 => new Color32(cur[i], cur[i], cur[i], cur[i + 1]),
							_ => new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]),
						};
					}
					(prev, cur) = (cur, prev);
				}
				w = nw; h = nh; px = res;
				return true;
			}
			catch (Exception) { return false; }
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int RBE(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
		static void Chunk(Stream s, string kind, byte[] body)
		{
			var head = new byte[8];
			BE(head, 0, body.Length);
			Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
			s.Write(head);
			s.Write(body);
			var crc = new byte[4];
			BE(crc, 0, (int)Crc32(head.Skip(4).Concat(body)));
			s.Write(crc);
		}
		static uint[] crcTable;
		static uint Crc32(IEnumerable<byte> bytes)
		{
			crcTable ??= Enumerable.Range(0, 256).Select(n =>
			{
				uint c = (uint)n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				return c;
			}).ToArray();
			uint crc = 0xFFFFFFFFu;
			foreach (var x in bytes) crc = crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture?.name ?? "" };
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		internal static AudioClip FromWav(string file)
		{
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
			try
			{
				var b = File.ReadAllBytes(file);
				int ch = 0, rate = 0, bits = 0;
				for (int p = 12; p + 8 <= b.Length;)
				{
					string id = Encoding.ASCII.GetString(b, p, 4);
					int len = BitConverter.ToInt32(b, p + 4);
					if (id == "fmt ") { ch = BitConverter.ToInt16(b, p + 10); rate = BitConverter.ToInt32(b, p + 12); bits = BitConverter.ToInt16(b, p + 22); }
					else if (id == "data" && ch * rate * bits > 0) { clip.length = len / (float)(ch * rate * bits / 8); break; }
					p += 8 + len + (len & 1);
				}
			}
			catch (Exception) { }
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;

		/// <summary>
		/// No sound is made here; play and stop only print to standard error. So this estimates
		/// playback by comparing time since Play, measured with Time.time, against the clip length.
		/// </summary>
		public bool isPlaying => playing && isActiveAndEnabled && (loop || clip == null || clip.length <= 0 || Time.time - startTime < clip.length);
		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Say("play", clip, 1f);
		}
		public void Stop()
		{
			if (playing) Say("stop", clip, 1f);
			playing = false;
		}
		public void PlayOneShot(AudioClip clip, float volumeScale) => Say("play", clip, volumeScale);
		void Say(string what, AudioClip c, float v) =>
			Console.Error.WriteLine("[Audio] " + what + " " + (c == null ? "(no clip)" : c.name) + (loop && what == "play" && c == clip ? " (loop)" : "")
				+ (v * AudioListener.volume <= 0 ? " (silent)" : ""));
		void OnDisable() => playing = false;
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
		internal string name;
		public bool IsName(string name) => this.name == name;
	}

	public sealed class Animator : Behaviour
	{
		List<string> names = new List<string>();
		List<float> lengths = new List<float>();
		[NonSerialized] string state;
		[NonSerialized] float elapsed;
		[NonSerialized] string pending;
		[NonSerialized] float pendingElapsed;

		// Host API: the first added state is the default one.
		public void AddState(string name, float length)
		{
			names.Add(name);
			lengths.Add(length);
		}
		float Length(string s) { int i = names.IndexOf(s); return i < 0 ? 1f : lengths[i]; }

		// As in Unity, the state changes at the animator's next update, which runs after Update.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// layer is ignored here. A state never added through AddState is still entered, with
			// length 1, where Unity warns that the state cannot be found.
			if (stateName == state && float.IsNegativeInfinity(normalizedTime)) return;
			pending = stateName;
			pendingElapsed = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * Length(stateName);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!isActiveAndEnabled) return default;
			float len = Length(state);
			return new AnimatorStateInfo { normalizedTime = len > 0 ? elapsed / len : 1f, name = state };
		}
		internal void Advance(float dt)
		{
			if (pending == null) { elapsed += dt; return; }
			(state, elapsed, pending) = (pending, pendingElapsed, null);
		}
		void OnEnable()
		{
			state = names.Count > 0 ? names[0] : "";
			elapsed = 0;
			pending = null;
		}
	}
}
