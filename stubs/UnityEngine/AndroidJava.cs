// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy, AndroidJavaRunnable, AndroidJavaException, AndroidJNIHelper). There is no Java
// VM: every access goes to the stand-in device, AndroidStandIn.Device, which records it and answers.
using System;
using System.Collections.Generic;
using System.Reflection;
using AndroidStandIn;

namespace UnityEngine {
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaException : Exception {
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable {
		internal string className;
		/// <summary>The Java object's public fields.</summary>
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		/// <summary>What the device keeps behind the object (an intent's action, a list's items, ...).</summary>
		internal readonly Dictionary<string, object> state = new Dictionary<string, object>();

		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			Device.Construct(this, args);
		}
		public string ClassName { get { return className; } }

		public void Call(string methodName, params object[] args) { Device.Call(this, methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Device.As<T>(Device.Call(this, methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { Device.Call(this, methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Device.As<T>(Device.Call(this, methodName, args, true)); }
		public T Get<T>(string fieldName) { return Device.As<T>(Device.GetField(this, fieldName)); }
		public void Set<T>(string fieldName, T value) { Device.SetField(this, fieldName, value); }
		public T GetStatic<T>(string fieldName) { return Device.As<T>(Device.GetStatic(className, fieldName)); }
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {
			this.className = className;
			Device.FindClass(className);
		}
	}

	/// <summary>A C# object that stands for a Java interface; the device calls its methods by name.</summary>
	public class AndroidJavaProxy {
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
		public virtual object Invoke(string methodName, object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaInterface + "." + methodName);
			try { return m.Invoke(this, args); } catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}

	public static class AndroidJNIHelper {
		/// <summary>The JNI type signature of an object, e.g. "Landroid/view/SurfaceView;".</summary>
		public static string GetSignature(object obj) {
			if (obj is AndroidJavaObject) return "L" + ((AndroidJavaObject)obj).className.Replace('.', '/') + ";";
			return "Ljava/lang/Object;";
		}
	}
}
