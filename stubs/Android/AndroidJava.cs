// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: there is no Java VM on this
// platform, so each call logs what it would call on Android and returns no value.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		protected static string Describe(object[] args) { return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray()); }

		public void CallStatic(string methodName, params object[] args) { Debug.Log("Android: " + className + "." + methodName + "(" + Describe(args) + ")"); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			return Result<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			return Result<T>(fieldName);
		}

		/// <summary>No value, except a stand-in object named after the member when an AndroidJavaObject is asked for.</summary>
		T Result<T>(string memberName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + memberName) : default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
