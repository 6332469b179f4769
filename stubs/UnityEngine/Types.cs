// Stand-in for Unity, which is the host and is not on these machines: values, input, time, prefs
// and the components that src/ calls, with only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x,float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x,float y,float z = 0f){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator -(Vector3 a,Vector3 b){
			return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z);
		}

		public static Vector3 MoveTowards(Vector3 current,Vector3 target,float maxDistanceDelta){
			Vector3 d = target-current;
			float length = (float)Math.Sqrt(d.x*d.x + d.y*d.y + d.z*d.z);
			if(length<=maxDistanceDelta)return target;
			float k = maxDistanceDelta/length;
			return new Vector3(current.x+d.x*k, current.y+d.y*k, current.z+d.z*k);
		}
	}

	public static class Mathf {
		public static float Abs(float f){
			return Math.Abs(f);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min,int max){
			return random.Next(min, max);
		}
	}

	public static class Time {
		// The fixed step of one frame, in seconds; a power of two, so whole waits end on a frame.
		public static readonly float deltaTime = 1f/64;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The pointer, which the host sets: whether the left button is down, and where it is.
	/// </summary>
	public static class Input {
		public static bool leftButtonDown;
		public static Vector3 mousePosition;

		public static bool GetMouseButton(int button){
			return button==0 && leftButtonDown;
		}
	}

	public enum SystemLanguage { English, Russian }

	public static class Application {
		// Follows the machine's language.
		public static SystemLanguage systemLanguage {
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		// There is no browser here: the address goes to the log.
		public static void OpenURL(string url){
			Debug.Log("OpenURL "+url);
		}
	}

	/// <summary>
	/// Kept in a file in the current folder, read and written at each call.
	/// </summary>
	public static class PlayerPrefs {
		private const string path = "PlayerPrefs.txt";

		private static Dictionary<string,int> Read(){
			if(!File.Exists(path))return new Dictionary<string,int>();
			return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key){
			return Read().GetValueOrDefault(key);
		}

		public static void SetInt(string key,int value){
			Dictionary<string,int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key+"="+p.Value));
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
	}

	public class Camera : Component {
		// The stand-in screen is in world units.
		public Vector3 ScreenToWorldPoint(Vector3 position){
			return position;
		}
	}
}
