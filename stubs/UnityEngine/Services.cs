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
		public static float timeSinceLevelLoad => time;
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * scale; time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; scale = 1; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static readonly object gate = new object();
		static void Write(string kind, object message)
		{
			lock (gate) Console.Out.WriteLine(kind + (message ?? "Null"));
		}
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
		public static void LogException(Exception e) => Write("Exception: ", e);
		public static void Assert(bool condition, object message = null) { if (!condition) Write("Assertion failed: ", message ?? ""); }
		public static bool isDebugBuild => true;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string dataPath { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = "";
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static string temporaryCachePath => Path.Combine(persistentDataPath, "Cache");
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static bool isPlaying => true;
		public static string version => "1.0";
		public static string productName => "Game";
		public static string identifier => "com.game.client";
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; } = true;
		public static event Action quitting;
		internal static bool quitRequested;
		public static void Quit() { quitRequested = true; quitting?.Invoke(); }
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		// No renderer: the screenshot is a blank PNG of the screen's size. A relative name is
		// written into the folder of the data path (where the player runs), as on a desktop player.
		public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(dataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			int k = Math.Max(1, superSize);
			File.WriteAllBytes(path, new Texture2D(Screen.width * k, Screen.height * k).EncodeToPNG());
		}
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi => 96;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		public static string deviceModel => Environment.OSVersion.Platform + " " + Environment.MachineName;
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static DeviceType deviceType => DeviceType.Desktop;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static int processorCount => Environment.ProcessorCount;
		public static string deviceUniqueIdentifier
		{
			get
			{
				var h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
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
						data[k] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}
		internal static void Reset() { data = null; }
		public static void Save()
		{
			if (data == null || Application.persistentDataPath == "") return;
			var sb = new StringBuilder();
			foreach (var kv in data)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(t).Append('\t')
					.Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, sb.ToString());
		}
		static void Set(string key, object v) { Data[key] = v; Save(); }
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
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

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
		public float progress => 1;
	}

	// Files under the data folder the host gives (Application.dataPath). Unity's names come without extension.
	public static class Resources
	{
		static readonly string[] textExt = { ".xml", ".txt", ".bytes", ".json", ".csv" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Reset() { cache.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out var o) && !Object.IsNull(o)) return o;
			string file = null;
			foreach (var ext in textExt)
			{
				string f = Path.Combine(Application.dataPath, path + ext);
				if (System.IO.File.Exists(f)) { file = f; break; }
			}
			string name = Path.GetFileName(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(System.IO.File.ReadAllBytes(file)) { name = name };
			else if (type == typeof(Sprite)) o = Sprite.Blank(name);
			else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(2, 2) { name = name };
			else if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, true);   // the unwritten prefab: blank
			else if (type == typeof(AudioClip)) o = new AudioClip { name = name };
			else return null;
			cache[key] = o;
			return o;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var one = Load<T>(path);
			return one == null ? new T[0] : new[] { one };
		}
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
		public static void UnloadAsset(Object asset)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(cache)) if (ReferenceEquals(kv.Value, asset)) cache.Remove(kv.Key);
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class AudioClip : Object { public float length => 0; }

	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	// No pixels are drawn here; a texture keeps its size and the colours set on it, and writes a valid PNG.
	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = Math.Max(1, width); this.height = Math.Max(1, height); this.format = format;
			pixels = new Color32[this.width * this.height];
		}
		public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { var r = new Color[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
		public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i]; }
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { width = Math.Max(1, w); height = Math.Max(1, h); pixels = new Color32[width * height]; return true; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		// Reads the size of a PNG (or a JPEG's frame header); the pixels stay blank.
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
			Resize(w, h);
			return true;
		}
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
			}
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			Be(ihdr, 0, width); Be(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Be(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head); s.Write(data);
			uint crc = 0xFFFFFFFF;
			foreach (var b in Tail(head, data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c);
		}
		static IEnumerable<byte> Tail(byte[] head, byte[] data) { for (int i = 4; i < 8; i++) yield return head[i]; foreach (var b in data) yield return b; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		internal static Sprite Blank(string name) { var t = new Texture2D(2, 2) { name = name }; return new Sprite { texture = t, rect = new Rect(0, 0, 2, 2), name = name }; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
	}

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		// The prefab's art is not here: a renderer that the missing prefab would carry shows a blank sprite.
		internal override void Blank() { sprite = Sprite.Blank(gameObject.name); }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool overrideSorting;
		public RenderMode renderMode;
		public Camera worldCamera;
		public float scaleFactor = 1;
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.Find("Main Camera").GetComponent<Camera>();
		public float orthographicSize = 5;
		public Color backgroundColor;
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z) * (orthographicSize * 2 / Screen.height) + transform.position;
		public Vector3 WorldToScreenPoint(Vector3 p) { var d = (p - transform.position) * (Screen.height / (orthographicSize * 2)); return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, p.z); }
	}

	// No Android device here: Java calls are recorded (see calls) and answer the type's default.
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> calls = new List<string>();
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Record("new", args); }
		protected void Record(string method, object[] args)
		{
			lock (calls) calls.Add(className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}
		public void Call(string methodName, params object[] args) => Record(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default; }
		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return default; }
		public T Get<T>(string fieldName) { Record(fieldName, null); return default; }
		public T GetStatic<T>(string fieldName) { Record(fieldName, null); return default; }
		public void Set<T>(string fieldName, T value) => Record(fieldName + "=", new object[] { value });
		public void SetStatic<T>(string fieldName, T value) => Record(fieldName + "=", new object[] { value });
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Immediate-mode GUI: a button is "pressed" in the frame the host asked for it by label (EngineHost.Gui).
	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static bool Button(Rect position, string text)
		{
			if (!enabled || !Runtime.guiRequests.Remove(text)) return false;
			return true;
		}
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; public bool isLoaded; }
	public enum LoadSceneMode { Single, Additive }
	// The game's scenes are not written: there is one scene, the one the host builds.
	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = "Main", buildIndex = 0, isLoaded = true };
		public static void LoadScene(string name) => Debug.Log("LoadScene " + name + ": no scenes in the stand-in");
		public static void LoadScene(int index) => Debug.Log("LoadScene " + index + ": no scenes in the stand-in");
	}
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception { public AssertionException(string message) : base(message) { } }
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException(message ?? "Assertion failed: value was False"); }
		public static void IsFalse(bool condition, string message = null) => IsTrue(!condition, message);
		public static void IsNotNull(object value, string message = null) => IsTrue(value != null && !(value is Object o && !o), message ?? "Value was Null");
		public static void IsNull(object value, string message = null) => IsTrue(value == null || value is Object o && !o, message ?? "Value was not Null");
		public static void AreEqual<T>(T expected, T actual, string message = null) => IsTrue(Equals(expected, actual), message ?? $"Values are not equal. Expected: {expected} == {actual}");
		public static void AreNotEqual<T>(T expected, T actual, string message = null) => IsTrue(!Equals(expected, actual), message ?? $"Values are equal. {expected} == {actual}");
	}
}
