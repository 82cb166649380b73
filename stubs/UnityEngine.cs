// A stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts call, written from those calls, and Engine, the small host loop that Unity would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static void Destroy (Object obj) {
			Engine.scene.Remove(obj as GameObject);
		}

		/// <summary>
		/// No level is unloaded here, so every object already survives a load.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
		}

		public static Object[] FindObjectsOfType (Type type) {
			Component[] found = Engine.Components().Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			Engine.scene.Add(this);
		}

		public static GameObject Find (string name) {
			return Engine.scene.Find(g => g.name == name);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) {
				Engine.starting.Add(component);
			}
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {

		/// <summary>
		/// Runs the named coroutine up to its first yield at once, as Unity does.
		/// </summary>
		public void StartCoroutine (string methodName) {
			Engine.Step(new Routine { owner = this, name = methodName, body = (IEnumerator)Engine.Call(this, methodName), order = ++Engine.started });
		}

		public void StopCoroutine (string methodName) {
			Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute {
	}

	public enum RPCMode { All, AllBuffered }

	public class NetworkView : Component {
		static int views;
		public int viewID = ++views;

		/// <summary>
		/// This process is the host and a peer itself, so the call reaches this object's scripts at once.
		/// </summary>
		public void RPC (string name, RPCMode mode, params object[] args) {
			if (mode == RPCMode.AllBuffered) {
				Network.buffered.Add((viewID, name));
			}
			Component[] receivers = gameObject.components.Where(c => Engine.Method(c, name)?.IsDefined(typeof(RPC)) == true).ToArray();
			if (receivers.Length == 0) {
				throw new MissingMethodException("No [RPC] " + name + " on " + gameObject.name);
			}
			foreach (Component c in receivers) {
				Engine.Call(c, name, args);
			}
		}
	}

	public static class Network {
		public static bool isServer;
		public static bool isClient;
		/// <summary>
		/// The buffered RPCs that a peer joining later would be sent, by view.
		/// </summary>
		public static List<(int viewID, string name)> buffered = new List<(int viewID, string name)>();

		public static void RemoveRPCs (int viewID) {
			buffered.RemoveAll(b => b.viewID == viewID);
		}

		public static void Destroy (GameObject gameObject) {
			Object.Destroy(gameObject);
		}

		public static void Disconnect () {
			isServer = isClient = false;
		}
	}

	public static class MasterServer {

		/// <summary>
		/// There is no master server here, so there is no host to unregister.
		/// </summary>
		public static void UnregisterHost () {
		}
	}

	public static class Application {
		public static string dataPath = Directory.GetCurrentDirectory();
		public static string loadedLevelName { get; private set; } = "";

		/// <summary>
		/// There are no scene files: the objects stay, and their scripts are told of the load.
		/// </summary>
		public static void LoadLevel (string name) {
			loadedLevelName = name;
			foreach (Component c in Engine.Components()) {
				Engine.Call(c, "OnLevelWasLoaded", 0);
			}
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey (string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt (string key) {
			return values.GetValueOrDefault(key);
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}
	}

	public class Camera : Component {
		public Color backgroundColor;

		public static Camera main {
			get { return Engine.Components().OfType<Camera>().FirstOrDefault(); }
		}
	}

	public class AudioSource : Component {
		public float volume = 1;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>
		/// Each channel is rounded, so a colour read from hex gives back the same hex.
		/// </summary>
		public static implicit operator Color32 (Color c) {
			return new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255));
		}

		public static implicit operator Color (Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Debug {

		public static void LogError (object message) {
			Console.Error.WriteLine(message);
		}
	}

	class Routine {
		public MonoBehaviour owner;
		public string name;
		public IEnumerator body;
		public float due;
		public int order;
	}

	/// <summary>
	/// The host loop that Unity would be: it starts new scripts and resumes coroutines on a game clock.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Component> starting = new List<Component>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int started;
		public static float time { get; private set; }

		/// <summary>
		/// Calls Start on the scripts added since the last call, then moves the clock on, resuming
		/// each coroutine that falls due in time order, ties in start order.
		/// </summary>
		public static void Run (float seconds) {
			while (starting.Count > 0) {
				Component script = starting[0];
				starting.RemoveAt(0);
				Call(script, "Start");
			}
			float end = time + seconds;
			Routine next;
			while ((next = routines.Where(r => r.due <= end).OrderBy(r => r.due).ThenBy(r => r.order).FirstOrDefault()) != null) {
				routines.Remove(next);
				time = next.due;
				Step(next);
			}
			time = end;
		}

		public static void Reset () {
			scene.Clear();
			starting.Clear();
			routines.Clear();
			PlayerPrefs.values.Clear();
			Network.buffered.Clear();
			Network.Disconnect();
			time = 0;
		}

		internal static void Step (Routine routine) {
			if (routine.body.MoveNext()) {
				routine.due = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
				routines.Add(routine);
			}
		}

		internal static Component[] Components () {
			return scene.SelectMany(g => g.components).ToArray();
		}

		internal static MethodInfo Method (object target, string name) {
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal static object Call (object target, string name, params object[] args) {
			return Method(target, name)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
