// Stand-in for the game engine's value types and services: vectors, colours, curves, Mathf, Random,
// Time, Input, Application, SystemInfo, Debug, Resources, HTTP (WWW), physics and audio components
// (state only: no physics, audio or rendering) and the device bridge (AndroidJavaClass/Object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	/// <summary>
	/// Holds Euler angles rather than a rotation, and * adds them, which matches Unity only for
	/// turns about one shared axis; identity here is the all-zero default value, unlike Unity's.
	/// </summary>
	public struct Quaternion
	{
		Vector3 e;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(Vector3 v) { Quaternion q = new Quaternion(); q.e = v; return q; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return Euler(a.e + b.e); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) {}
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] k) { keys = k; }
		/// <summary>
		/// Interpolates in a straight line between neighbouring keys, whereas Unity follows each
		/// key's tangents, so values between keys differ.
		/// </summary>
		public float Evaluate(float t)
		{
			if(keys.Length == 0) return t;
			if(t <= keys[0].time) return keys[0].value;
			for(int i = 1; i < keys.Length; i++)
				if(t <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int f) { return Math.Abs(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random
	{
		static System.Random r = new System.Random();
		public static void seed(int s) { r = new System.Random(s); }
		public static float Range(float a, float b) { return a + (float)r.NextDouble() * (b - a); }
		public static int Range(int a, int b) { return b > a ? r.Next(a, b) : a; }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f;
	}

	public static class Input
	{
		public static HashSet<string> buttons = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount = 0;
		public static bool GetButton(string n) { return buttons.Contains(n); }
		public static float GetAxis(string n) { return axes.ContainsKey(n) ? axes[n] : 0f; }
		/// <summary>
		/// Never reports a press, unlike Unity, which reads the mouse.
		/// </summary>
		public static bool GetMouseButton(int b) { return false; }
		internal static void reset() { buttons.Clear(); axes.Clear(); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string dataPath = ".";
		public static string persistentDataPath = ".";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName = string.Empty;
		public static bool quit;
		public static List<string> urls = new List<string>();

		public static void LoadLevel(string n) { engineHost.pendingLevel = n; }
		public static void Quit() { quit = true; engineHost.output("quit"); }
		public static void OpenURL(string u) { urls.Add(u); engineHost.output("open: " + u); }
		internal static void reset() { quit = false; urls.Clear(); loadedLevelName = string.Empty; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "device-0001";
		public static string deviceName = "host";
		public static string deviceModel = "example";
		public static DeviceType deviceType = DeviceType.Handheld;
	}

	public static class Debug
	{
		public static void Log(object m) { engineHost.output("log: " + m); }
		public static void LogError(object m) { engineHost.output("error: " + m); }
	}

	public class TextAsset : Object
	{
		public string text;
		public override string ToString() { return text; }
	}

	public class Texture : Object {}
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) {}
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// Ignores the type argument: the first file named after path with any extension under
		/// folder comes back as a TextAsset holding its text, else the host's registered prefab,
		/// whereas Unity returns only an asset of the requested type.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path)), n = Path.GetFileName(path);
			if(Directory.Exists(dir))
				foreach(string f in Directory.GetFiles(dir, n + ".*"))
				{
					TextAsset t = new TextAsset();
					t.name = n;
					t.text = File.ReadAllText(f);
					return t;
				}
			return engineHost.asset(path);
		}
		public static void UnloadUnusedAssets() {}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string n, string v) { fields.Add(new KeyValuePair<string, string>(n, v)); }
	}

	public class WWW
	{
		static HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
		public string url, text = string.Empty, error;
		public byte[] bytes = new byte[0];
		public bool isDone = true;

		public WWW(string url) : this(url, null) {}
		/// <summary>
		/// Blocks until the response or failure arrives, so isDone is already true; Unity's WWW
		/// downloads in the background and sets isDone later.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				HttpResponseMessage r = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				bytes = r.Content.ReadAsByteArrayAsync().Result;
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if(!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch(Exception e) { error = e.GetBaseException().Message; }
		}

		public Texture2D texture
		{
			// Returns a blank 2x2 texture named after the URL instead of decoding the downloaded
			// bytes as Unity does.
			get { Texture2D t = new Texture2D(2, 2); t.name = url; return t; }
		}
	}

	public class Material
	{
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}
	public class SphereCollider : Collider {}
	public class CharacterController : Collider {}

	public class Rigidbody : Component
	{
		public Quaternion rotation = Quaternion.identity;
		public void MoveRotation(Quaternion q) { rotation = q; transform.rotation = q; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool mute, loop;
		public void Play() {}
	}

	// The device bridge: every call is printed; the host answers with SendMessage.
	public class AndroidJavaObject
	{
		public string className;
		public AndroidJavaObject(string n) { className = n; }
		public void Call(string method, params object[] args)
		{
			engineHost.output("device: " + className + "." + method + "(" + string.Join(", ", args) + ")");
		}
		/// <summary>
		/// Reads no field: an AndroidJavaObject type gets a new object named class.field and any
		/// other type gets null, unlike Unity, which returns the static field's value.
		/// </summary>
		public T GetStatic<T>(string field) where T : class
		{
			return typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className + "." + field) as T : null;
		}
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string n) : base(n) {}
	}
}
