// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy, AndroidJavaRunnable, AndroidJavaException, AndroidJNIHelper, and the raw
// AndroidJNI calls with jvalue). There is no Java VM: every access goes to the stand-in device,
// AndroidStandIn.Device, which records it and answers. As JNI does, an array handed to a Java
// method through AndroidJavaObject is a copy that Java fills without changing the C# array.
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

		public void Call(string methodName, params object[] args) { Device.Call(this, methodName, Copy(args), false); }
		public T Call<T>(string methodName, params object[] args) { return Device.As<T>(Device.Call(this, methodName, Copy(args), false)); }
		public void CallStatic(string methodName, params object[] args) { Device.Call(this, methodName, Copy(args), true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Device.As<T>(Device.Call(this, methodName, Copy(args), true)); }
		static object[] Copy(object[] args) {
			if (args == null) return null;
			object[] copy = (object[])args.Clone();
			for (int i = 0; i < copy.Length; i++) if (copy[i] is Array) copy[i] = ((Array)copy[i]).Clone();
			return copy;
		}
		public IntPtr GetRawObject() { return AndroidJNI.Ref(this); }
		public IntPtr GetRawClass() { return AndroidJNI.Ref(new AndroidJavaClass(className)); }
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
		/// <summary>A new Java array holding a copy of the C# array.</summary>
		public static IntPtr ConvertToJNIArray(Array array) { return AndroidJNI.Ref(array.Clone()); }
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature, bool isStatic) { return AndroidJNI.Ref(new[] { methodName, signature }); }
	}

	public struct jvalue {
		public int i;
		public IntPtr l;
	}

	/// <summary>Raw JNI: references are handles to what the stand-in keeps; arguments are read from jvalue as the method's signature says.</summary>
	public static class AndroidJNI {
		static readonly List<object> refs = new List<object> { null };
		internal static IntPtr Ref(object o) { refs.Add(o); return (IntPtr)(refs.Count - 1); }
		static object Deref(IntPtr r) { return refs[(int)r]; }

		public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { Invoke(clazz, methodID, args, true); }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { Invoke(obj, methodID, args, false); }
		static void Invoke(IntPtr target, IntPtr methodID, jvalue[] args, bool isStatic) {
			string[] method = (string[])Deref(methodID);
			string signature = method[1];
			List<object> values = new List<object>();
			for (int at = 1; signature[at] != ')'; at++) {
				jvalue v = args[values.Count];
				if (signature[at] == 'I') { values.Add(v.i); continue; }
				while (signature[at] == '[') at++;
				if (signature[at] == 'L') at = signature.IndexOf(';', at);
				values.Add(Deref(v.l));
			}
			Device.Call((AndroidJavaObject)Deref(target), method[0], values.ToArray(), isStatic);
		}
		public static int[] FromIntArray(IntPtr array) { return (int[])((int[])Deref(array)).Clone(); }
		public static float[] FromFloatArray(IntPtr array) { return (float[])((float[])Deref(array)).Clone(); }
		public static void DeleteLocalRef(IntPtr obj) { refs[(int)obj] = null; }
	}
}
