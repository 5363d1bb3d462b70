// Stand-in for one Android device behind Unity's Java bridge. It knows the framework classes that
// the project calls, and only the members that it calls, each answered from state it keeps; it
// records every constructor, call, field and static access; a class or member it lacks throws as
// JNI does. Vendor 3D classes are absent unless the host adds one. The host reads the record, sets
// the device's state and fires the outside world's events through the proxies it was handed. The
// window's setAttributes and setFlags and the SpeechRecognizer throw unless called on the UI thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AndroidStandIn {
	/// <summary>One access through the bridge: kind is new, call, static, get, set or getstatic.</summary>
	public class JavaCall {
		public string Kind, Class, Member;
		public object[] Args;
		public AndroidJavaObject Target;
		public override string ToString() { return Kind + " " + Class + "." + Member + "(" + string.Join(", ", Array.ConvertAll(Args, a => a == null ? "null" : a is Array ? "[" + string.Join(",", ((IEnumerable)a).Cast<object>()) + "]" : a.ToString())) + ")"; }
	}

	public static class Device {
		delegate object Method(AndroidJavaObject self, object[] args);
		class JavaClass {
			public readonly Dictionary<string, object> statics = new Dictionary<string, object>();
			public readonly Dictionary<string, Method> methods = new Dictionary<string, Method>();
			public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
			public Method constructor;
			public bool vendor;
		}
		static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
		public static readonly List<JavaCall> Record = new List<JavaCall>();

		/// <summary>Android's SDK_INT.</summary>
		public static int SdkInt { get { return (int)classes["android.os.Build$VERSION"].statics["SDK_INT"]; } set { classes["android.os.Build$VERSION"].statics["SDK_INT"] = value; } }
		/// <summary>What TextToSpeech.setLanguage answers (0: available).</summary>
		public static int LanguageResult;
		/// <summary>The window's applied attributes (a WindowManager$LayoutParams).</summary>
		public static AndroidJavaObject Window;
		public static readonly AndroidJavaObject Activity, ApplicationContext;
		static AndroidJavaObject window, decorView;
		static int nextTextureId;
		static bool onUiThread;

		static Device() {
			Define();
			Activity = Make("com.unity3d.player.UnityPlayerActivity");
			classes["com.unity3d.player.UnityPlayer"].statics["currentActivity"] = Activity;
			ApplicationContext = Make("android.app.Application");
			Reset();
		}

		/// <summary>Clears the record, removes added vendor classes and gives the device its first state.</summary>
		public static void Reset() {
			Record.Clear();
			foreach (string name in new List<string>(classes.Keys)) if (classes[name].vendor) classes.Remove(name);
			SdkInt = 19;
			LanguageResult = 0;
			Window = Make("android.view.WindowManager$LayoutParams");
			window = Make("com.android.internal.policy.PhoneWindow");
			decorView = Make("com.android.internal.policy.DecorView");
			AndroidJavaObject group = Make("android.widget.FrameLayout");
			group.state["children"] = new[] { Make("android.view.SurfaceView") };
			decorView.state["children"] = new[] { group };
		}

		/// <summary>Adds a vendor class: it records its calls and answers defaults or the statics given as name, value pairs.</summary>
		public static void AddVendorClass(string name, params object[] statics) {
			JavaClass c = new JavaClass { vendor = true };
			for (int i = 0; i + 1 < statics.Length; i += 2) c.statics[(string)statics[i]] = statics[i + 1];
			classes[name] = c;
		}

		/// <summary>An object of a known class, made by the device itself (not recorded), with the given field values.</summary>
		public static AndroidJavaObject Make(string className, params object[] fieldValues) {
			AndroidJavaObject o = new AndroidJavaObject { className = className };
			foreach (KeyValuePair<string, object> f in Find(className).fields) o.fields[f.Key] = f.Value;
			for (int i = 0; i + 1 < fieldValues.Length; i += 2) o.fields[(string)fieldValues[i]] = fieldValues[i + 1];
			return o;
		}

		/// <summary>What the device keeps behind an object: an intent's "action", "categories", "flags", "extras"; a SurfaceTexture's "matrix"; a built notification's values by their Builder setter's name.</summary>
		public static object State(AndroidJavaObject o, string key) { object v; o.state.TryGetValue(key, out v); return v; }
		public static void SetState(AndroidJavaObject o, string key, object value) { o.state[key] = value; }

		/// <summary>The recorded accesses to a member, in order.</summary>
		public static List<JavaCall> Calls(string member) { return Record.FindAll(c => c.Member == member); }
		public static JavaCall Last(string member) { List<JavaCall> l = Calls(member); return l.Count > 0 ? l[l.Count - 1] : null; }

		static JavaClass Find(string name) {
			JavaClass c;
			if (!classes.TryGetValue(name, out c)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			return c;
		}
		static void Log(string kind, string cls, string member, object[] args, AndroidJavaObject target) {
			Record.Add(new JavaCall { Kind = kind, Class = cls, Member = member, Args = args ?? new object[0], Target = target });
		}

		internal static void FindClass(string name) { Find(name); }
		internal static void Construct(AndroidJavaObject o, object[] args) {
			JavaClass c = Find(o.className);
			Log("new", o.className, "<init>", args, o);
			foreach (KeyValuePair<string, object> f in c.fields) o.fields[f.Key] = f.Value;
			if (c.constructor != null) c.constructor(o, args);
		}
		internal static object Call(AndroidJavaObject o, string member, object[] args, bool isStatic) {
			JavaClass c = Find(o.className);
			Log(isStatic ? "static" : "call", o.className, member, args, o);
			Method m;
			if (c.methods.TryGetValue(member, out m)) return m(o, args);
			// Any method of a vendor class does nothing and returns null here, instead of running
			// the vendor's code.
			if (c.vendor) return null;
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + o.className + "." + member);
		}
		internal static object GetField(AndroidJavaObject o, string field) {
			Log("get", o.className, field, null, o);
			if (!o.fields.ContainsKey(field)) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + o.className + "." + field);
			return o.fields[field];
		}
		internal static void SetField(AndroidJavaObject o, string field, object value) {
			Log("set", o.className, field, new[] { value }, o);
			if (!o.fields.ContainsKey(field)) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + o.className + "." + field);
			o.fields[field] = value;
		}
		internal static object GetStatic(string className, string field) {
			JavaClass c = Find(className);
			Log("getstatic", className, field, null, null);
			object v;
			if (c.statics.TryGetValue(field, out v)) return v;
			if (c.vendor) return null;
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + field);
		}

		internal static T As<T>(object v) {
			if (v == null) return default(T);
			if (v is T) return (T)v;
			return (T)Convert.ChangeType(v, typeof(T));
		}

		static JavaClass Def(string name, params object[] statics) {
			JavaClass c = new JavaClass();
			for (int i = 0; i + 1 < statics.Length; i += 2) c.statics[(string)statics[i]] = statics[i + 1];
			classes[name] = c;
			return c;
		}
		static void Fields(JavaClass c, params object[] defaults) {
			for (int i = 0; i + 1 < defaults.Length; i += 2) c.fields[(string)defaults[i]] = defaults[i + 1];
		}
		/// <summary>A method that does nothing and answers the given value.</summary>
		static Method Returns(object value) { return (o, a) => value; }
		/// <summary>A method that, as Android's views and SpeechRecognizer do, throws unless it is called on the UI thread.</summary>
		static Method UiThreadOnly(Method m) {
			return (o, a) => {
				if (!onUiThread) throw new AndroidJavaException("android.view.ViewRootImpl$CalledFromWrongThreadException: " + o.className + " called off the UI thread");
				return m(o, a);
			};
		}

		static void Define() {
			Def("com.unity3d.player.UnityPlayer");
			JavaClass activity = Def("com.unity3d.player.UnityPlayerActivity");
			activity.methods["getWindow"] = (o, a) => window;
			activity.methods["getWindowManager"] = (o, a) => Make("android.view.WindowManagerImpl");
			// runOnUiThread runs the runnable at once on the calling thread with the UI-thread
			// flag set, unlike Android, which posts it to the UI thread's queue when called from
			// another thread.
			activity.methods["runOnUiThread"] = (o, a) => { bool was = onUiThread; onUiThread = true; try { ((AndroidJavaRunnable)a[0])(); } finally { onUiThread = was; } return null; };
			activity.methods["setTheme"] = Returns(null);
			activity.methods["startActivity"] = Returns(null);
			activity.methods["getApplicationContext"] = (o, a) => ApplicationContext;
			activity.methods["getClass"] = (o, a) => { AndroidJavaObject k = Make("java.lang.Class"); k.state["name"] = o.className; return k; };
			// Any service name other than "sensor" gives a NotificationManager here, whereas
			// Android's getSystemService returns the service registered under that name, or null.
			activity.methods["getSystemService"] = (o, a) => Make((string)a[0] == "sensor" ? "android.hardware.SensorManager" : "android.app.NotificationManager");
			Def("android.app.Application");
			Def("java.lang.Class");
			Def("android.content.Context", "SENSOR_SERVICE", "sensor", "NOTIFICATION_SERVICE", "notification");

			JavaClass win = Def("com.android.internal.policy.PhoneWindow");
			// getAttributes returns a copy of the applied attributes here, while Android's
			// Window.getAttributes returns the window's live LayoutParams object.
			win.methods["getAttributes"] = (o, a) => { AndroidJavaObject p = Make(Window.className); foreach (KeyValuePair<string, object> f in Window.fields) p.fields[f.Key] = f.Value; return p; };
			win.methods["setAttributes"] = UiThreadOnly((o, a) => { foreach (KeyValuePair<string, object> f in ((AndroidJavaObject)a[0]).fields) Window.fields[f.Key] = f.Value; return null; });
			win.methods["setBackgroundDrawable"] = Returns(null);
			win.methods["getDecorView"] = (o, a) => decorView;
			win.methods["setFlags"] = UiThreadOnly((o, a) => { int mask = (int)a[1]; Window.fields["flags"] = ((int)Window.fields["flags"] & ~mask) | ((int)a[0] & mask); return null; });
			Fields(Def("android.view.WindowManager$LayoutParams", "FLAG_NOT_TOUCH_MODAL", 0x20, "FLAG_WATCH_OUTSIDE_TOUCH", 0x40000, "FLAG_LAYOUT_NO_LIMITS", 0x200, "FLAG_FULLSCREEN", 0x400),
				"flags", 0, "gravity", 0, "x", 0, "y", 0, "width", -1, "height", -1, "alpha", 1f, "dimAmount", 1f, "format", -1, "screenBrightness", -1f);
			Def("android.view.Gravity", "LEFT", 3, "TOP", 48);
			Def("android.graphics.PixelFormat", "TRANSPARENT", -3);
			Def("android.graphics.Color", "TRANSPARENT", 0);
			Def("android.graphics.drawable.ColorDrawable");
			Def("android.R$style", "Theme_Translucent_NoTitleBar_Fullscreen", 0x01030011);
			Def("android.view.WindowManagerImpl").methods["getDefaultDisplay"] = (o, a) => Make("android.view.Display");
			Def("android.view.Display").methods["getMetrics"] = (o, a) => {
				AndroidJavaObject m = (AndroidJavaObject)a[0];
				m.fields["widthPixels"] = Screen.width; m.fields["heightPixels"] = Screen.height;
				m.fields["xdpi"] = Screen.dpi; m.fields["ydpi"] = Screen.dpi;
				return null;
			};
			Fields(Def("android.util.DisplayMetrics"), "widthPixels", 0, "heightPixels", 0, "xdpi", 0f, "ydpi", 0f);

			// Views: the decor view's child 0 is a group holding one SurfaceView; a view that is not a group has no getChildCount.
			foreach (string group in new[] { "com.android.internal.policy.DecorView", "android.widget.FrameLayout" }) {
				JavaClass g = Def(group);
				g.methods["getChildCount"] = (o, a) => ((AndroidJavaObject[])o.state["children"]).Length;
				g.methods["getChildAt"] = (o, a) => ((AndroidJavaObject[])o.state["children"])[(int)a[0]];
			}
			JavaClass surfaceView = Def("android.view.SurfaceView");
			surfaceView.methods["getHolder"] = (o, a) => { object h; if (!o.state.TryGetValue("holder", out h)) o.state["holder"] = h = Make("android.view.SurfaceHolder"); return h; };
			surfaceView.methods["setZOrderOnTop"] = Returns(null);
			JavaClass holder = Def("android.view.SurfaceHolder");
			holder.methods["setFormat"] = Returns(null);
			holder.methods["getSurface"] = (o, a) => Make("android.view.Surface");

			JavaClass intent = Def("android.content.Intent", "ACTION_MAIN", "android.intent.action.MAIN", "CATEGORY_HOME", "android.intent.category.HOME", "FLAG_ACTIVITY_NEW_TASK", 0x10000000);
			intent.constructor = (o, a) => {
				o.state["categories"] = new List<string>(); o.state["extras"] = new Dictionary<string, object>(); o.state["flags"] = 0;
				if (a.Length > 0 && a[0] is string) o.state["action"] = a[0];
				if (a.Length == 2 && a[1] is AndroidJavaObject) o.state["component"] = State((AndroidJavaObject)a[1], "name");
				return null;
			};
			intent.methods["addCategory"] = (o, a) => { ((List<string>)o.state["categories"]).Add((string)a[0]); return o; };
			intent.methods["setFlags"] = (o, a) => { o.state["flags"] = a[0]; return o; };
			intent.methods["putExtra"] = (o, a) => { ((Dictionary<string, object>)o.state["extras"])[(string)a[0]] = a[1]; return o; };
			Def("android.os.Build$VERSION");
			Def("java.lang.System").methods["currentTimeMillis"] = (o, a) => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			Def("android.R$drawable", "stat_notify_more", 0x0108004f, "app_icon", 0x7f020000);
			Def("android.app.Notification").methods["setLatestEventInfo"] = (o, a) => {
				if (SdkInt >= 23) throw new AndroidJavaException("java.lang.NoSuchMethodError: android.app.Notification.setLatestEventInfo");
				return null;
			};
			JavaClass builder = Def("android.app.Notification$Builder");
			foreach (string m in new[] { "setSmallIcon", "setTicker", "setWhen", "setContentTitle", "setContentText", "setContentIntent" }) builder.methods[m] = (o, a) => { o.state[m] = a[0]; return o; };
			builder.methods["build"] = (o, a) => { AndroidJavaObject n = Make("android.app.Notification"); foreach (KeyValuePair<string, object> v in o.state) n.state[v.Key] = v.Value; return n; };
			Def("android.app.PendingIntent").methods["getActivity"] = (o, a) => { AndroidJavaObject p = Make("android.app.PendingIntent"); p.state["intent"] = a[2]; return p; };
			Def("android.app.NotificationManager").methods["notify"] = Returns(null);

			Def("android.hardware.Sensor", "TYPE_LIGHT", 5, "TYPE_TEMPERATURE", 7, "TYPE_PROXIMITY", 8);
			JavaClass sensors = Def("android.hardware.SensorManager", "SENSOR_DELAY_NORMAL", 3);
			// A sensor of any type is returned here, unlike Android, where getDefaultSensor
			// returns null for a type the device lacks.
			sensors.methods["getDefaultSensor"] = (o, a) => { AndroidJavaObject s = Make("android.hardware.Sensor"); s.state["type"] = a[0]; return s; };
			// Registration always reports true in this stub, whereas Android's registerListener
			// returns false when the listener cannot be registered.
			sensors.methods["registerListener"] = Returns(true);
			sensors.methods["unregisterListener"] = Returns(true);
			Fields(Def("android.hardware.SensorEvent"), "values", new float[3]);

			JavaClass gl = Def("android.opengl.GLES20", "GL_TEXTURE_MIN_FILTER", 0x2801, "GL_TEXTURE_MAG_FILTER", 0x2800, "GL_NEAREST", 0x2600, "GL_LINEAR", 0x2601);
			gl.methods["glGenTextures"] = (o, a) => { int[] ids = (int[])a[1]; for (int i = 0; i < (int)a[0]; i++) ids[(int)a[2] + i] = ++nextTextureId; return null; };
			gl.methods["glBindTexture"] = gl.methods["glTexParameterf"] = gl.methods["glUniformMatrix4fv"] = Returns(null);
			Def("android.opengl.GLES11Ext", "GL_TEXTURE_EXTERNAL_OES", 0x8D65);
			JavaClass st = Def("android.graphics.SurfaceTexture");
			st.constructor = (o, a) => { float[] m = new float[16]; m[0] = m[5] = m[10] = m[15] = 1; o.state["matrix"] = m; return null; };
			st.methods["getTransformMatrix"] = (o, a) => { Array.Copy((float[])o.state["matrix"], (float[])a[0], 16); return null; };
			st.methods["setOnFrameAvailableListener"] = st.methods["updateTexImage"] = st.methods["release"] = Returns(null);
			Def("android.view.Surface").methods["release"] = Returns(null);
			JavaClass player = Def("android.media.MediaPlayer");
			foreach (string m in new[] { "setDataSource", "setSurface", "setLooping", "setScreenOnWhilePlaying", "prepare", "start", "release" }) player.methods[m] = Returns(null);

			JavaClass camera = Def("android.hardware.Camera");
			camera.methods["open"] = (o, a) => Make("android.hardware.Camera");
			foreach (string m in new[] { "setFaceDetectionListener", "stopPreview", "startPreview", "startFaceDetection", "setPreviewCallback", "setErrorCallback", "release" }) camera.methods[m] = Returns(null);
			Fields(Def("android.hardware.Camera$Face"), "rect", null, "leftEye", null, "rightEye", null, "mouth", null);
			Fields(Def("android.graphics.Point"), "x", 0, "y", 0);
			Fields(Def("android.graphics.Rect"), "left", 0, "top", 0, "right", 0, "bottom", 0);

			Def("java.util.Locale").statics["US"] = Make("java.util.Locale");
			JavaClass tts = Def("android.speech.tts.TextToSpeech", "SUCCESS", 0, "QUEUE_FLUSH", 0, "LANG_MISSING_DATA", -1, "LANG_NOT_SUPPORTED", -2);
			tts.methods["setLanguage"] = (o, a) => LanguageResult;
			tts.methods["speak"] = tts.methods["setPitch"] = tts.methods["setSpeechRate"] = Returns(0);
			tts.methods["shutdown"] = Returns(null);
			Def("android.speech.RecognizerIntent", "ACTION_RECOGNIZE_SPEECH", "android.speech.action.RECOGNIZE_SPEECH", "EXTRA_LANGUAGE_MODEL", "android.speech.extra.LANGUAGE_MODEL",
				"LANGUAGE_MODEL_FREE_FORM", "free_form", "EXTRA_CALLING_PACKAGE", "calling_package", "EXTRA_MAX_RESULTS", "android.speech.extra.MAX_RESULTS");
			JavaClass recognizer = Def("android.speech.SpeechRecognizer", "RESULTS_RECOGNITION", "results_recognition");
			recognizer.methods["createSpeechRecognizer"] = UiThreadOnly((o, a) => Make("android.speech.SpeechRecognizer"));
			recognizer.methods["setRecognitionListener"] = recognizer.methods["startListening"] = recognizer.methods["destroy"] = UiThreadOnly(Returns(null));
			Def("android.os.Bundle").methods["getStringArrayList"] = (o, a) => { object l; o.state.TryGetValue((string)a[0], out l); return l; };
			JavaClass list = Def("java.util.ArrayList");
			list.methods["size"] = (o, a) => ((string[])o.state["items"]).Length;
			list.methods["get"] = (o, a) => ((string[])o.state["items"])[(int)a[0]];
		}

		/// <summary>A Bundle holding a string ArrayList under the key, as speech results come.</summary>
		public static AndroidJavaObject Bundle(string key, params string[] items) {
			AndroidJavaObject list = Make("java.util.ArrayList"), bundle = Make("android.os.Bundle");
			list.state["items"] = items;
			bundle.state[key] = list;
			return bundle;
		}
	}
}
