// A plain stand-in for the Unity 4 engine (UnityEngine), not Unity itself: only the members the
// game's scripts call, the engine's frame (Engine.Frame, called by the host), and, in place of the
// renderer, one line with the game time for each change a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's loop over the level's objects. The host calls Frame once for each frame.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;
		internal static string levelToLoad;
		
		/// <summary>
		/// Runs one frame: Start once on each enabled MonoBehaviour of an active object, then Update,
		/// then each coroutine whose wait is over. A level load asked for in the frame ends the level
		/// at its end.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frameCount++;
			foreach (MonoBehaviour behaviour in Live())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Live())
				Call(behaviour, "Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && frameCount > coroutine.frame && Time.time >= coroutine.wake)
					coroutine.Step();
			}
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				Clear();
				Application.loadedLevelName = level;
			}
		}
		
		/// <summary>
		/// Ends the level: every object is gone, and their coroutines with them.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			coroutines.Clear();
			levelToLoad = null;
			Application.loadedLevelName = null;
		}
		
		/// <summary>
		/// Whether the behaviour has a coroutine left.
		/// </summary>
		public static bool Running(MonoBehaviour behaviour)
		{
			return coroutines.Exists(c => c.owner == behaviour);
		}
		
		internal static void Log(string text)
		{
			Console.WriteLine("{0,8:0.00}  {1}", Time.time, text);
		}
		
		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}
		
		static void Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				((Action)Delegate.CreateDelegate(typeof(Action), behaviour, method))();
		}
	}
	
	internal class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wake;
		internal int frame;
		
		/// <summary>
		/// Runs the coroutine up to its next yield. It resumes after a WaitForSeconds once that much
		/// game time has passed, after any other yield on the next frame.
		/// </summary>
		internal void Step()
		{
			if (!routine.MoveNext())
			{
				Engine.coroutines.Remove(this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wake = Time.time + (wait == null ? 0 : wait.seconds);
			frame = Engine.frameCount;
		}
	}
	
	public class Object
	{
		public string name;
		
		public static void Destroy(Object obj)
		{
			Engine.objects.Remove(obj as GameObject);
			Engine.Log(obj.name + " destroyed");
		}
	}
	
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }
		
		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		
		public Light light { get { return GetComponent<Light>(); } }
		
		/// <summary>
		/// The first object of that name that is active in the hierarchy, else null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
		
		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			activeSelf = value;
			Engine.Log(name + (value ? " shown" : " hidden"));
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
		
		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		
		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		
		public static void print(object message)
		{
			Engine.Log(message.ToString());
		}
		
		public void StartCoroutine(IEnumerator routine)
		{
			Begin(routine, null);
		}
		
		/// <summary>
		/// Starts the method of that name, private ones too, so that StopCoroutine can stop it.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null || method.ReturnType != typeof(IEnumerator))
				print("Coroutine '" + methodName + "' couldn't be started!");
			else
				Begin((IEnumerator)method.Invoke(this, null), methodName);
		}
		
		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
		
		void Begin(IEnumerator routine, string name)
		{
			Coroutine coroutine = new Coroutine { owner = this, name = name, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
		}
	}
	
	public class Transform : Component
	{
		private Vector3 worldPosition;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		
		/// <summary>
		/// The children move with it.
		/// </summary>
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				foreach (Transform child in children)
					child.position += value - worldPosition;
				worldPosition = value;
			}
		}
		
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform = value;
				value.children.Add(this);
			}
		}
		
		/// <summary>
		/// Turns it about an axis of its own.
		/// </summary>
		public void Rotate(Vector3 axis, float angle)
		{
			rotation = rotation * Quaternion.AngleAxis(angle, axis);
		}
		
		/// <summary>
		/// The direct child of that name, active or not.
		/// </summary>
		public Transform FindChild(string name)
		{
			return children.Find(c => c.gameObject.name == name);
		}
	}
	
	public class Camera : Behaviour
	{
		public float farClipPlane = 1000;
	}
	
	public class Light : Behaviour
	{
		public float intensity = 1;
		public float range = 10;
	}
	
	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		public string state;
		
		public void Play(string stateName)
		{
			state = stateName;
			Engine.Log(gameObject.name + " plays " + stateName);
		}
		
		public void CrossFade(string stateName, float transitionDuration)
		{
			state = stateName;
			Engine.Log(gameObject.name + " cross-fades to " + stateName);
		}
		
		// No state machine here: its parameters lead nowhere.
		public void SetInteger(string name, int value)
		{
		}
	}
	
	public class AnimationClip : Object
	{
	}
	
	public class AnimationState
	{
		public float speed = 1;
	}
	
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		
		/// <summary>
		/// The state of that clip, or null for a clip it lacks.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				states.TryGetValue(name, out state);
				return state;
			}
		}
		
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState();
		}
		
		public void Play(string animation)
		{
			Engine.Log(gameObject.name + " plays clip " + animation);
		}
	}
	
	public class AudioClip : Object
	{
	}
	
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		
		public void Play()
		{
			Engine.Log(gameObject.name + " plays " + clip.name);
		}
	}
	
	public class Material : Object
	{
	}
	
	public static class RenderSettings
	{
		private static Material sky;
		
		public static Material skybox
		{
			get { return sky; }
			set
			{
				sky = value;
				Engine.Log("skybox " + value.name);
			}
		}
	}
	
	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		
		/// <summary>
		/// Loads the level at the end of this frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
			Engine.Log("loading level " + name);
		}
	}
	
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
	
	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return value < 0 ? 0 : value > 1 ? 1 : value;
		}
		
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}
	
	/// <summary>
	/// A rotation, worked out by System.Numerics.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		
		public static Quaternion identity { get { return From(System.Numerics.Quaternion.Identity); } }
		
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			return From(System.Numerics.Quaternion.CreateFromAxisAngle(new System.Numerics.Vector3(axis.x, axis.y, axis.z), angle * (float)Math.PI / 180));
		}
		
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(System.Numerics.Quaternion.Slerp(To(a), To(b), Mathf.Clamp01(t)));
		}
		
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return From(To(a) * To(b));
		}
		
		static System.Numerics.Quaternion To(Quaternion q)
		{
			return new System.Numerics.Quaternion(q.x, q.y, q.z, q.w);
		}
		
		static Quaternion From(System.Numerics.Quaternion q)
		{
			return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		
		public static Color Lerp(Color from, Color to, float t)
		{
			return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		}
	}
	
	public class WaitForSeconds
	{
		internal float seconds;
		
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
