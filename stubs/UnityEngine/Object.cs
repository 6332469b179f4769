// Stand-in for Unity, which is the host and is not on these machines: the scene's objects and
// components with only the members that src/ and the example call, and the engine's frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static GameObject Instantiate(GameObject original){
			GameObject copy = new GameObject(original.name+"(Clone)");
			copy.SetActive(original.activeSelf);
			copy.transform.position = original.transform.position;
			foreach(Component c in original.components){
				copy.components.Add(c.CopyTo(copy));
			}
			return copy;
		}

		// The object leaves the scene and its parent at once.
		public static void Destroy(GameObject obj){
			if(obj==null)return;
			obj.transform.parent = null;
			Engine.objects.Remove(obj);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.Active().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name){
			this.name = name;
			transform = new Transform{ gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name){
			return Engine.Active().FirstOrDefault(o => o.name==name);
		}

		public void SetActive(bool value){
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T{ gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}

		internal Component CopyTo(GameObject owner){
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();
		public Vector3 position { get; set; }

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform!=null)parentTransform.children.Remove(this);
				parentTransform = value;
				if(value!=null)value.children.Add(this);
			}
		}

		// Enumerates a copy, so children may be destroyed while enumerating.
		public IEnumerator GetEnumerator(){
			return children.ToArray().GetEnumerator();
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine){
			Engine.Schedule(routine);
		}

		internal void Send(string message){
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	/// <summary>
	/// The engine's own part, for the host: a new empty scene, and one frame at a time with
	/// simulated time advancing Time.deltaTime a frame.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();
		private static float time;

		public static void NewScene(){
			objects.Clear();
			started.Clear();
			routines.Clear();
			time = 0;
		}

		internal static GameObject[] Active(){
			return objects.Where(o => o.activeInHierarchy).ToArray();
		}

		// Runs a coroutine up to its first wait.
		internal static void Schedule(IEnumerator routine){
			if(routine.MoveNext()){
				routines.Add((routine, time+((WaitForSeconds)routine.Current).seconds));
			}
		}

		public static void Frame(){
			time += Time.deltaTime;
			MonoBehaviour[] behaviours = Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach(MonoBehaviour b in behaviours.Where(started.Add)){
				b.Send("Start");
			}
			foreach(MonoBehaviour b in behaviours){
				if(b.gameObject.activeInHierarchy && objects.Contains(b.gameObject))b.Send("Update");
			}
			foreach(var r in routines.Where(r => r.resumeAt<=time).ToArray()){
				routines.Remove(r);
				Schedule(r.routine);
			}
		}
	}
}
