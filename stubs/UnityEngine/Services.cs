// Engine stand-in (see Engine.cs): time, logging, application and device info, player prefs, resources, assets, Android bridge, GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup => unscaledTime;
		internal static int frameCount { get; set; }
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * scale; time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; scale = 1; }
	}

	public static class Debug
	{
		static readonly object gate = new object();
		static void Write(string kind, object message)
		{
			lock (gate) Console.Out.WriteLine(kind + (message ?? "Null"));
		}
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception e) => Write("Exception: ", e);
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string dataPath { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = "";
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();

		// No renderer: the screenshot is a blank PNG of the screen's size. A relative name is
		// written into the folder of the data path (where the player runs), as on a desktop player.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(dataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		public static string deviceModel => Environment.OSVersion.Platform + " " + Environment.MachineName;
	}

	// Kept in a file under Application.persistentDataPath: one "key<TAB>type<TAB>value" line each (escaped).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]), k = Uri.UnescapeDataString(p[0]);
						data[k] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}
		internal static void Reset() { data = null; }
		static void Save()
		{
			if (data == null || Application.persistentDataPath == "") return;
			var sb = new StringBuilder();
			foreach (var kv in data)
			{
				string t = kv.Value is int ? "i" : "s";
				sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(t).Append('\t')
					.Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, sb.ToString());
		}
		static void Set(string key, object v) { Data[key] = v; Save(); }
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void SetInt(string key, int value) => Set(key, value);
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	// Files under the data folder the host gives (Application.dataPath). Unity's names come without extension.
	public static class Resources
	{
		static readonly string[] textExt = { ".xml", ".txt", ".bytes" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Reset() { cache.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		static Object Load(string path, Type type)
		{
			if (path == null) return null;
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out var o)) return o;
			string file = null;
			foreach (var ext in textExt)
			{
				string f = Path.Combine(Application.dataPath, path + ext);
				if (System.IO.File.Exists(f)) { file = f; break; }
			}
			string name = Path.GetFileName(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(System.IO.File.ReadAllBytes(file)) { name = name };
			else if (type == typeof(Sprite)) o = Sprite.Blank(name);
			else if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, true);   // the unwritten prefab: blank
			else return null;
			cache[key] = o;
			return o;
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// A texture has a size, takes it from a PNG or JPEG (the size only: no pixels are decoded), keeps
	// the pixels set on it (row 0 at the bottom, as Unity) and writes them as a PNG; one never drawn is blank.
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); }
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) break;
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xC3) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
					i += 2 + (data[i + 2] << 8 | data[i + 3]);
				}
			}
			if (w <= 0 || h <= 0) return false;
			width = w; height = h; pixels = null;
			return true;
		}
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != width * height) throw new ArgumentException("SetPixels: " + colors.Length + " colors for a " + width + "x" + height + " texture");
			pixels = (Color[])colors.Clone();
		}
		// Outside the texture the edge pixel is read (clamped).
		public Color GetPixel(int x, int y) => pixels == null ? default : pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		// No GPU here: the pixels set are already what the texture shows.
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 4];
				for (int y = height - 1; y >= 0; y--)	// PNG rows run from the top
				{
					for (int x = 0; x < width && pixels != null; x++)
					{
						Color c = pixels[y * width + x];
						row[1 + x * 4] = Byte(c.r); row[2 + x * 4] = Byte(c.g); row[3 + x * 4] = Byte(c.b); row[4 + x * 4] = Byte(c.a);
					}
					zs.Write(row);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			Be(ihdr, 0, width); Be(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);
		static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var n = new byte[4]; Be(n, 0, data.Length); s.Write(n);
			s.Write(body);
			var c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		internal static Sprite Blank(string name) => new Sprite { texture = new Texture2D(2, 2) { name = name }, name = name };
		// The whole texture is drawn: rect and pivot only place it, and nothing here renders.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
	}

	public abstract class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		// The prefab's art is not here: a renderer that the missing prefab would carry shows a blank sprite.
		internal override void Blank() { sprite = Sprite.Blank(gameObject.name); }
	}

	// No Android device here: a Java call is logged (standard output) and answers the type's default.
	public class AndroidJavaObject
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		protected void Record(string member, object[] args) =>
			Debug.Log("AndroidJava: " + className + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
		public void Call(string methodName, params object[] args) => Record(methodName, args);
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public T GetStatic<T>(string fieldName) { Record(fieldName, null); return default; }
	}

	// Immediate-mode GUI: a button is pressed in the frame the host asked for it by its label (EngineHost.Gui).
	public static class GUI
	{
		public static bool Button(Rect position, string text) => Runtime.guiRequests.Remove(text);
	}

	// The system clipboard: kept in memory (EngineHost.Reset clears it).
	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}

// The game's files name these namespaces in their usings but call none of their members.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
	public static class Assert { }
}
