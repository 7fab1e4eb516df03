// Stand-in for the Unity engine: only the members that the scripts in src/ call, plus Engine,
// the engine's own part that builds a scene in code and runs its frames. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum ForceMode2D { Force }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 left => new Vector2(-1, 0);
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 down => new Vector2(0, -1);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		// Critically damped spring: reaches target in about smoothTime without overshooting.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
			// Unity's version also limits the change by a maxSpeed and snaps to the target if a
			// step would pass it. This one does neither.
			float omega = 2f / smoothTime, x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target, temp = (velocity + change * omega) * Time.deltaTime;
			velocity = (velocity - temp * omega) * exp;
			return target + (change + temp) * exp;
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random {
		static readonly System.Random azar = new System.Random();
		// Both ends can come out: the double is rounded to a float.
		public static float Range(float min, float max) => min + (max - min) * (float)azar.NextDouble();
		// max is left out; with min > max the result runs down from min towards max.
		public static int Range(int min, int max) => min + (int)Math.Floor((max - min) * azar.NextDouble());
	}

	public static class Time {
		public static float deltaTime, time, unscaledTime, timeScale = 1;
	}

	// Kept in a small file beside the program, so that the record outlives one run.
	public static class PlayerPrefs {
		static readonly string archivo = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Leer() => prefs ??= File.Exists(archivo)
			? File.ReadAllLines(archivo).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => Leer().TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) {
			var prefs = Leer();
			prefs[key] = value;
			File.WriteAllLines(archivo, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Object {
		internal bool destruido;
		public static implicit operator bool(Object o) => o != null && !o.destruido;

		// Clones original with its children and components; fields that point inside it point at the clone's own parts.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) {
			var copias = new Dictionary<Object, Object>();
			var copia = original.Clonar(copias);
			foreach (var c in copias.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && copias.TryGetValue(o, out var propia))
							f.SetValue(c, propia);
			copia.transform.parent = parent;
			copia.transform.position = position;
			copia.transform.rotation = rotation;
			return copia;
		}

		public static void Destroy(GameObject obj, float t) => Engine.Programar(t, 0, () => Engine.Quitar(obj));
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> componentes = new List<Component>();
		bool activo = true;

		public GameObject() {
			Engine.scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => activo;
		/// <summary>
		/// This flag covers only the object itself. Its children are still found and still run
		/// here, whereas in Unity an inactive parent makes its whole hierarchy inactive.
		/// </summary>
		public void SetActive(bool value) => activo = value;
		public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			componentes.Add(c);
			return c;
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.activo && g.tag == tag);

		internal GameObject Clonar(Dictionary<Object, Object> copias) {
			var g = new GameObject { tag = tag, activo = activo };
			copias[this] = g;
			copias[transform] = g.transform;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			foreach (var c in componentes.Where(c => c is not Transform)) {
				var k = c.Copiar();
				k.gameObject = g;
				g.componentes.Add(k);
				copias[c] = k;
			}
			foreach (Transform hijo in transform)
				hijo.gameObject.Clonar(copias).transform.parent = g.transform;
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;
		internal Component Copiar() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component {
		internal bool iniciado;
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.Programar(time, repeatRate, () => { if (this) Llamar(methodName); });
		internal void Llamar(string metodo, params object[] argumentos) =>
			GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, argumentos);
	}

	public class Transform : Component, IEnumerable {
		Transform padre;
		readonly List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent {
			get => padre;
			// The local position is kept, so the world position moves with the new parent. Unity's
			// parent setter keeps the world position instead.
			set { padre?.hijos.Remove(this); padre = value; value?.hijos.Add(this); }
		}
		Vector3 escala => padre == null ? localScale : Vector3.Scale(padre.escala, localScale);
		// A child follows its parent, mirrored with it when the parent's x scale is negative.
		public Vector3 position {
			// Parent rotation plays no part here, whereas Unity's world position also turns with
			// the parent's rotation.
			get => padre == null ? localPosition : padre.position + Vector3.Scale(padre.escala, localPosition);
			set {
				Vector3 d = padre == null ? value : value - padre.position, s = padre == null ? new Vector3(1, 1, 1) : padre.escala;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();
	}

	public class Rigidbody2D : Component {
		public float mass = 1, drag, gravityScale = 1;
		public Vector2 velocity;
		Vector2 fuerza;

		public void AddForce(Vector2 force, ForceMode2D mode) => fuerza += force;

		internal void Paso(float dt) {
			velocity += (fuerza * (1 / mass) + new Vector2(0, -9.81f * gravityScale)) * dt;
			velocity *= 1 / (1 + drag * dt);
			transform.position += (Vector3)(velocity * dt);
			fuerza = Vector2.zero;
		}
	}

	// A circle around its object's position.
	public class Collider2D : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	// Orthographic: orthographicSize is half the view's height.
	public class Camera : Component {
		public float orthographicSize = 5, aspect = 16f / 9;
		Vector3 Tamano => new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize, 1);
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Tamano.x + 0.5f, d.y / Tamano.y + 0.5f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + Vector3.Scale(new Vector3(v.x - 0.5f, v.y - 0.5f, v.z), Tamano);
	}

	// clipLength is how long a sound lasts unless it loops; it plays on real time.
	public class AudioSource : Component {
		public bool loop;
		public float clipLength = 1;
		float inicio = float.NaN;
		public bool isPlaying => inicio <= Time.unscaledTime && (loop || Time.unscaledTime < inicio + clipLength);
		public void Play() => inicio = Time.unscaledTime;
		public void Stop() => inicio = float.NaN;
	}

	public static class Social {
		public static SocialPlatforms.ISocialPlatform Active;
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}

	// The engine's own part: the scene, its frames on game time, and what is due on it.
	public static class Engine {
		const float frame = 0.02f;
		public static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<(float cuando, float cada, Action accion)> pendientes = new List<(float, float, Action)>();
		static HashSet<(Collider2D, Collider2D)> contactos = new HashSet<(Collider2D, Collider2D)>();

		// Clears the last scene's objects, timers and input; the caller then builds the new one.
		public static void LoadScene() {
			scene.Clear();
			pendientes.Clear();
			contactos.Clear();
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.entradas.Clear();
			// Unity keeps Time.time counting since startup, and keeps timeScale, across scene
			// loads. Here both are reset.
			Time.time = 0;
			Time.timeScale = 1;
		}

		// Takes an object and its children out of the scene: an asset that Instantiate copies.
		public static GameObject Prefab(GameObject g) {
			scene.Remove(g);
			foreach (Transform hijo in g.transform) Prefab(hijo.gameObject);
			return g;
		}

		public static void RunFrames(float seconds) {
			for (int n = (int)Math.Round(seconds / frame); n > 0; n--) {
				foreach (var b in De<MonoBehaviour>().Where(b => !b.iniciado)) {
					b.iniciado = true;
					// Only Start, FixedUpdate, Update and OnTriggerEnter2D are ever called here.
					// Unity also calls Awake, OnEnable and other messages.
					b.Llamar("Start");
				}
				Time.deltaTime = frame * Time.timeScale;
				if (Time.timeScale != 0) {
					foreach (var b in De<MonoBehaviour>()) b.Llamar("FixedUpdate");
					Fisica();
				}
				foreach (var b in De<MonoBehaviour>()) b.Llamar("Update");
				Time.time += Time.deltaTime;
				Time.unscaledTime += frame;
				foreach (var p in pendientes.Where(p => p.cuando <= Time.time).ToList()) {
					pendientes.Remove(p);
					if (p.cada > 0) pendientes.Add((p.cuando + p.cada, p.cada, p.accion));
					p.accion();
				}
			}
		}

		static List<T> De<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.componentes.OfType<T>()).ToList();

		// Moves the bodies, then tells both sides when a trigger starts to overlap another collider.
		static void Fisica() {
			// Bodies move freely and never block one another. Triggers also fire here without
			// either side having a Rigidbody2D, which Unity requires.
			foreach (var rb in De<Rigidbody2D>()) rb.Paso(Time.deltaTime);
			var colliders = De<Collider2D>();
			var ahora = new HashSet<(Collider2D, Collider2D)>();
			foreach (var t in colliders.Where(c => c.isTrigger))
				foreach (var c in colliders) {
					Vector2 d = t.transform.position - c.transform.position;
					if (c.gameObject == t.gameObject || ahora.Contains((c, t)) || d.x * d.x + d.y * d.y >= (t.radius + c.radius) * (t.radius + c.radius))
						continue;
					ahora.Add((t, c));
					if (contactos.Contains((t, c)) || contactos.Contains((c, t))) continue;
					foreach (var b in t.gameObject.componentes.OfType<MonoBehaviour>()) b.Llamar("OnTriggerEnter2D", c);
					foreach (var b in c.gameObject.componentes.OfType<MonoBehaviour>()) b.Llamar("OnTriggerEnter2D", t);
				}
			contactos = ahora;
		}

		internal static void Programar(float t, float cada, Action accion) => pendientes.Add((Time.time + t, cada, accion));

		internal static void Quitar(GameObject g) {
			g.destruido = true;
			g.componentes.ForEach(c => c.destruido = true);
			scene.Remove(g);
			g.transform.parent = null;
			foreach (Transform hijo in g.transform) Quitar(hijo.gameObject);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		/// <summary>
		/// The colour starts with alpha 0, whereas Unity UI graphics start opaque white.
		/// </summary>
		public Color color;
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser { bool authenticated { get; } }

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
