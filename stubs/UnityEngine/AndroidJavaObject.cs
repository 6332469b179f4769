// Stand-in for Unity's Java bridge: there is no Android device here, so each constructor and call
// writes to the log the class or object, the method and its arguments, and an object that a call
// returns is a stand-in named after where it came from.
namespace UnityEngine {
	public class AndroidJavaObject {
		protected string name;

		protected AndroidJavaObject(){
		}

		public AndroidJavaObject(string className,params object[] args){
			name = className;
			Debug.Log("new "+className+"("+string.Join(", ", args)+")");
		}

		public void Call(string methodName,params object[] args){
			Call<AndroidJavaObject>(methodName, args);
		}

		public T Call<T>(string methodName,params object[] args){
			Debug.Log(name+"."+methodName+"("+string.Join(", ", args)+")");
			return Returned<T>(name+"."+methodName+"()");
		}

		public T CallStatic<T>(string methodName,params object[] args){
			return Call<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName){
			Debug.Log(name+"."+fieldName);
			return Returned<T>(name+"."+fieldName);
		}

		private static T Returned<T>(string from){
			return (T)(object)new AndroidJavaObject{ name = from };
		}

		public override string ToString(){
			return name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className){
			name = className;
			Debug.Log("class "+className);
		}
	}
}
