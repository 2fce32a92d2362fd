// Stand-in for the Unity player itself (host side): object registry, scenes, prefabs, keys and the frame loop that sends the script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Object> s_DestroyQueue = new List<Object>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
		internal static List<string> s_PendingScenes = new List<string>();
		internal static bool s_InFrame, s_QuitRequested;
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static float s_FixedTime;

		public static void Reset()
		{
			foreach (GameObject go in s_Objects) Kill(go);
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Prefabs.Clear();
			s_PendingScenes.Clear();
			s_Scenes.Clear();
			s_InFrame = s_QuitRequested = false;
			s_FixedTime = 0f;
			Time.Reset();
			Input.Reset();
		}

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
		public static void RegisterPrefab(string path, Object asset) { s_Prefabs[path] = asset; }

		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name);
			go.m_Asset = true;
			return go;
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void Tick(float dt)
		{
			Time.Advance(dt);
			Input.NextFrame();
			s_InFrame = true;
			try
			{
				foreach (GameObject go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) AwakeTree(go);
				MonoBehaviour[] scripts = Scripts();
				foreach (MonoBehaviour b in scripts)
					if (!b.m_HadStart && Runs(b)) { b.m_HadStart = true; Call(b, "Start", null); }
				float frameDelta = Time.deltaTime;
				for (s_FixedTime += frameDelta; s_FixedTime >= Time.fixedDeltaTime; s_FixedTime -= Time.fixedDeltaTime)
				{
					Time.deltaTime = Time.fixedDeltaTime;
					Send(scripts, "FixedUpdate");
				}
				Time.deltaTime = frameDelta;
				Send(scripts, "Update");
				RunCoroutines(false);
				Send(scripts, "LateUpdate");
				RunCoroutines(true);
				foreach (Object o in s_DestroyQueue.ToArray()) Kill(o);
				s_DestroyQueue.Clear();
				s_Objects.RemoveAll(go => go.m_Destroyed);
				s_InFrame = false;
				while (s_PendingScenes.Count > 0)
				{
					string scene = s_PendingScenes[0];
					s_PendingScenes.RemoveAt(0);
					Action build;
					if (s_Scenes.TryGetValue(scene, out build)) build();
					else Debug.LogError("Level '" + scene + "' couldn't be loaded");
				}
			}
			finally { s_InFrame = false; }
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour b in Scripts()) if (b.m_HadAwake && b.gameObject.activeInHierarchy) Call(b, message, arg);
		}

		static MonoBehaviour[] Scripts()
		{
			return s_Objects.Where(go => go.IsLive).SelectMany(go => go.m_Components.OfType<MonoBehaviour>()).ToArray();
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && b.m_HadAwake && !b.m_Destroyed && b.gameObject.activeInHierarchy; }

		// scripts: the live ones at the frame start; objects made during the frame wait for the next one.
		static void Send(MonoBehaviour[] scripts, string message)
		{
			foreach (MonoBehaviour b in scripts)
				if (Runs(b) && b.m_HadStart) Call(b, message, null);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) s_Coroutines.Remove(c);
				else if (s_Coroutines.Contains(c) && c.Ready(endOfFrame)) c.Step();
			}
		}

		// Awake for the scripts of an active, live hierarchy that have not had it yet; outside a frame it waits for the next Tick.
		internal static void AwakeTree(GameObject go)
		{
			// Unity instead calls Awake at once when an active object is instantiated, gets a
			// component or is activated.
			if (!s_InFrame || go.m_Destroyed || !go.activeInHierarchy || go.IsAsset) return;
			for (int i = 0; i < go.m_Components.Count; i++)
			{
				var b = go.m_Components[i] as MonoBehaviour;
				if (b != null && !b.m_HadAwake) { b.m_HadAwake = true; Call(b, "Awake", null); }
			}
			for (int i = 0; i < go.m_Transform.m_Children.Count; i++) AwakeTree(go.m_Transform.m_Children[i].gameObject);
		}

		static void Kill(Object o)
		{
			var go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) Kill(child.gameObject);
				go.transform.SetParentRaw(null);
				// Destroyed scripts get no OnDestroy message in this stub; Unity sends OnDestroy
				// to the scripts of a destroyed object.
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			else if (o is Component && !(o is Transform)) ((Component)o).gameObject.m_Components.Remove((Component)o);
			o.m_Destroyed = true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = (type, name);
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return s_Methods[key] = m;
		}

		// Calls a message on a script (private too); returns whether it has one. Exceptions are logged and the frame goes on.
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (Exception e) { Debug.LogError(e); }
			return true;
		}
	}
}
