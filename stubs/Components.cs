// Stand-in for the Unity engine's components and services (UnityEngine, UnityEngine.UI,
// UnityEngine.Events): simple sphere physics with no gravity, no renderer, no sound device (a
// sound prints its clip's name), no browser (an address is printed), input fed by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }
	public enum KeyCode { A }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);

		// Nothing beyond the radius; else a push away from the position, lifted by the modifier,
		// fading to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude <= explosionRadius)
				AddForce((away + Vector3.up * upwardsModifier).normalized * (explosionForce * (1 - away.magnitude / explosionRadius)), mode);
		}
	}

	// A sphere around its object's position.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Colliders().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();

		static List<Collider> Colliders() =>
			Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToList();

		static Rigidbody Body(Transform t) => t == null ? null : t.GetComponent<Rigidbody>() ?? Body(t.parent);

		// Moves the bodies, then tells both sides of each pair that begins to touch.
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
				body.transform.position += body.velocity * Time.deltaTime;
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody body = Body(a.transform);
					if ((body != null && body == Body(b.transform)) || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					foreach (var (self, other) in new[] { (a, b), (b, a) })
						Engine.Send(self.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision { gameObject = other.gameObject });
				}
			touching = now;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = "triggered";
		public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
	}

	public class Material : Object
	{
		public Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(string name) { this.name = name; }

		public void SetFloat(string name, float value) => values[name] = value;
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public override string ToString() => name + string.Concat(values.Select(v => " " + v.Key + "=" + v.Value));
	}

	public class Renderer : Component { public Material material; }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Camera : Behaviour { }
	public class RenderTexture : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip);
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) => GetButton(key.ToString());
		public static bool GetButton(string buttonName) => held.Contains(buttonName) || down.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

		// Fed by the host: a press is down for the next frame only.
		public static void Press(string name) => down.Add(name);
		public static void Release(string name) => held.Remove(name);
		public static void SetAxis(string name, float value) => axes[name] = value;

		public static void Hold(string name)
		{
			held.Add(name);
			down.Add(name);
		}

		internal static void EndFrame() => down.Clear();
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	// Kept in a file in the working folder, so progress lasts between runs.
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> saved;

		public static Dictionary<string, int> All => saved ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => All.GetValueOrDefault(key);

		public static void SetInt(string key, int value)
		{
			All[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			All.Clear();
			Save();
		}

		static void Save() => System.IO.File.WriteAllLines(File, All.Select(p => p.Key + "=" + p.Value));
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		float current;
		public float value { get => current; set => current = Math.Clamp(value, 0, 1); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}
