// Stand-in for UnityEngine, the Unity 4 engine that hosts the game (not served by NuGet): only the members
// that the game's scripts and the host's part call, and the engine's frame loop (Application.Frame).
// No renderer and no physics: a material keeps its colour, CharacterController.Move moves and reports hits.
using System.Collections;

namespace UnityEngine
{
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	// Kept as Euler angles: the game only turns about y.
	public record struct Quaternion(Vector3 eulerAngles)
	{
		public static Quaternion identity;
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public class Object
	{
		public string name;

		// Clones a GameObject with copies of its components' field values; the clone's scripts get their own Start.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var model = (GameObject)original;
			var clone = new GameObject(model.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var component in model.components.Skip(1))
			{
				clone.Add((Component)component.MemberwiseClone());
			}
			return clone;
		}

		/// <summary>
		/// Removes a GameObject at once and does nothing for a component; Unity destroys either
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject.scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		// The running scene's objects, in creation order.
		public static List<GameObject> scene = new();
		public List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
			scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Renderer renderer => (Renderer)GetComponent("Renderer");
		public GUIText guiText => (GUIText)GetComponent("GUIText");

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		internal Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public static GameObject Find(string name) => scene.Find(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls the script's method of that name, when it has one, as the engine calls Start, Update and the hits.
		internal object Call(string name, params object[] args) => GetType().GetMethod(name)?.Invoke(this, args);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;
		List<Transform> children = new();
		Transform parentTransform;

		public Quaternion rotation { get => new Quaternion(eulerAngles); set => eulerAngles = value.eulerAngles; }

		public Transform parent
		{
			get => parentTransform;
			// A null parent throws in this stub; Unity takes null to detach.
			set { parentTransform = value; value.children.Add(this); }
		}

		public Transform Find(string name) => children.Find(t => t.gameObject.name == name);

		public Vector3 TransformDirection(Vector3 d)
		{
			float angle = eulerAngles.y * MathF.PI / 180, cos = MathF.Cos(angle), sin = MathF.Sin(angle);
			return new Vector3(d.x * cos + d.z * sin, d.y, d.z * cos - d.x * sin);
		}
	}

	public class Material
	{
		public Color color;

		public void SetColor(string name, Color value)
		{
			color = value;
		}
	}

	public class Renderer : Component
	{
		public Material material = new();
	}

	public class GUIText : Component
	{
		public string text;
	}

	public class Collider : Component
	{
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject;
	}

	public class CharacterController : Component
	{
		// Moves, then reports each object carrying a Collider within half a cell (2.5) on the ground plane.
		public void Move(Vector3 motion)
		{
			if (motion == default)
			{
				return;
			}
			transform.position += motion;
			foreach (var other in GameObject.scene.Where(g => g.GetComponent("Collider") != null).ToList())
			{
				float dx = other.transform.position.x - transform.position.x, dz = other.transform.position.z - transform.position.z;
				if (dx * dx + dz * dz > 2.5f * 2.5f)
				{
					continue;
				}
				foreach (var script in gameObject.components.OfType<MonoBehaviour>())
				{
					script.Call("OnControllerColliderHit", new ControllerColliderHit { gameObject = other });
				}
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => MathF.Round(f);
		public static float Floor(float f) => MathF.Floor(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static readonly System.Random generator = new();

		/// <summary>
		/// NextSingle stays below 1; Unity's Random.value can return 1.
		/// </summary>
		public static float value => generator.NextSingle();
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step here; in Unity deltaTime follows each frame's real length.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time;
	}

	// The host sets the axes (-1, 0 or 1) and the button that goes down in this frame.
	public static class Input
	{
		public static Dictionary<string, float> axes = new();
		public static string buttonDown;

		/// <summary>
		/// No smoothing here, so GetAxis equals GetAxisRaw; Unity eases GetAxis toward the held
		/// key.
		/// </summary>
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static float GetAxisRaw(string name) => GetAxis(name);
		public static bool GetButtonDown(string name) => buttonDown == name;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		// The host registers each scene's builder by name.
		public static Dictionary<string, Action> levels = new();
		public static string loadedLevelName;
		static string levelToLoad;
		static List<(IEnumerator routine, float due)> routines = new();

		public static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		// One frame: Start for new scripts, Update, the coroutines that are due, then a pending LoadLevel.
		public static void Frame()
		{
			var due = routines.FindAll(r => r.due <= Time.time);
			routines.RemoveAll(due.Contains);
			var scripts = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>();
			foreach (var script in scripts.Where(s => !s.started).ToList())
			{
				script.started = true;
				Run(() => script.Call("Start"));
			}
			foreach (var script in scripts.Where(s => s.started).ToList())
			{
				Run(() => script.Call("Update"));
			}
			foreach (var r in due)
			{
				Run(() => r.routine);
			}
			Time.time += Time.deltaTime;
			if (levelToLoad != null)
			{
				GameObject.scene.Clear();
				routines.Clear();
				loadedLevelName = levelToLoad;
				levelToLoad = null;
				levels[loadedLevelName]();
			}
		}

		// Runs a script's step; a coroutine goes on to its next yield. An exception is logged and the frame goes on.
		static void Run(Func<object> step)
		{
			try
			{
				if (step() is IEnumerator routine && routine.MoveNext())
				{
					routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
				}
			}
			catch (Exception e)
			{
				Debug.Log(e.GetBaseException());
			}
		}
	}
}
