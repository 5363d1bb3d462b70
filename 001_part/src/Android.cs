/*
 * Wraps Android Java classes for a Unity app through JNI, with thin C# classes whose methods
 * forward calls by name to a held AndroidJavaObject or a static AndroidJavaClass. Most wrappers
 * reach the running activity through UnityPlayer.currentActivity, which is fetched once in a
 * static constructor. Callbacks from Java arrive through AndroidJavaProxy subclasses. They store
 * their latest result in fields, often static ones, which the C# side reads later: sensor values,
 * face landmarks, recognized text and a frame flag. Window attributes, speech recognition and the
 * status-bar change are queued onto the Android UI thread with runOnUiThread, so their effects
 * land after the calling method has returned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Android : MonoBehaviour
  {
	public static class UnityPlayer
	{
	  /// <summary>
	  /// The activity Unity runs in. It is resolved once, the first time any member of UnityPlayer
	  /// is touched, and shared by every wrapper below that needs a context or window.
	  /// </summary>
	  public static AndroidJavaObject currentActivity;
	  static UnityPlayer()
	  {
		currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	  }
	}

	public class Surface
	{
	  public AndroidJavaObject surface;

	  /// <summary>
	  /// Wraps the Java SurfaceTexture held by s, so s must already be constructed. A MediaPlayer
	  /// can then render into it through setSurface.
	  /// </summary>
	  public Surface(SurfaceTexture s)
	  {
		surface = new AndroidJavaObject("android.view.Surface", s.surfacetexture);
	  }

	  public void release()
	  {
		surface.Call("release");
	  }
	}

	public class SurfaceTexture
	{
	  public AndroidJavaObject surfacetexture;

	  /// <summary>
	  /// t is the GL texture name the SurfaceTexture streams into, for example one produced by
	  /// GLES20.glGenTextures and bound to the GL_TEXTURE_EXTERNAL_OES target.
	  /// </summary>
	  public SurfaceTexture(int t)
	  {
		surfacetexture = new AndroidJavaObject("android.graphics.SurfaceTexture", t);
	  }

	  /// <summary>
	  /// The proxy is handed straight to Java. Its onFrameAvailable therefore runs on whatever
	  /// thread Android delivers frames on, not on Unity's main thread.
	  /// </summary>
	  public void setOnFrameAvailableListener(OnFrameAvailableListener s)
	  {
		surfacetexture.Call("setOnFrameAvailableListener", s);
	  }

	  /// <summary>
	  /// t should hold at least 16 floats, because the Java method writes a 4x4 matrix into it.
	  /// After the call, t's first 16 entries hold that matrix.
	  /// </summary>
	  public void getTransformMatrix(float[] t)
	  {
		// Java fills a copy of the array it is handed, so the matrix is read back from that copy.
		System.IntPtr a = AndroidJNIHelper.ConvertToJNIArray(t);
		// The method ID is looked up with the JNI signature "([F)V", meaning a float array in and
		// void out. The false marks it as an instance method on the raw SurfaceTexture object.
		AndroidJNI.CallVoidMethod(surfacetexture.GetRawObject(), AndroidJNIHelper.GetMethodID(surfacetexture.GetRawClass(), "getTransformMatrix", "([F)V", false), new jvalue[] { new jvalue { l = a } });
		AndroidJNI.FromFloatArray(a).CopyTo(t, 0);
		AndroidJNI.DeleteLocalRef(a);
	  }

	  public void updateTexImage()
	  {
		// Latches the newest frame into the bound texture. The frame flag in
		// OnFrameAvailableListener is not cleared here.
		surfacetexture.Call("updateTexImage");
	  }

	  public void release()
	  {
		surfacetexture.Call("release");
	  }
	}

	public class OnFrameAvailableListener : AndroidJavaProxy
	{
	  public OnFrameAvailableListener() : base("android.graphics.SurfaceTexture$OnFrameAvailableListener") { }

	  /// <summary>
	  /// This flag is static, so it is shared by every listener instance. It is set to true on each
	  /// frame, and nothing in this class sets it back to false.
	  /// </summary>
	  public static bool updateSurface;
	  public void onFrameAvailable(AndroidJavaObject surfaceTexture)
	  {
		updateSurface = true;
	  }
	}

	public class MediaPlayer
	{
	  public AndroidJavaObject mediaPlayer;

	  public MediaPlayer()
	  {
		mediaPlayer = new AndroidJavaObject("android.media.MediaPlayer");
	  }

	  /// <summary>
	  /// s is passed to Java unchanged as a path or URL. setDataSource must come before prepare,
	  /// and prepare must come before start.
	  /// </summary>
	  public void setDataSource(string s)
	  {
		mediaPlayer.Call("setDataSource", s);
	  }

	  public void setSurface(Surface s)
	  {
		// Passes the inner Java Surface, not the C# wrapper, so the Surface must have been built
		// from a SurfaceTexture first.
		mediaPlayer.Call("setSurface", s.surface);
	  }

	  public void setLooping(bool t)
	  {
		mediaPlayer.Call("setLooping", t);
	  }

	  public void setScreenOnWhilePlaying(bool t)
	  {
		mediaPlayer.Call("setScreenOnWhilePlaying", t);
	  }

	  public void prepare()
	  {
		// Runs synchronously on the calling thread until the data source is ready to play.
		mediaPlayer.Call("prepare");
	  }

	  public void start()
	  {
		mediaPlayer.Call("start");
	  }

	  public void release()
	  {
		mediaPlayer.Call("release");
	  }
	}

	public class GLES20
	{
	  public static AndroidJavaObject gLES20;
	  static GLES20()
	  {
		// The GLES20 methods are static in Java. CallStatic and GetStatic on this object reach
		// them through its class, so no GL state lives in the instance.
		gLES20 = new AndroidJavaObject("android.opengl.GLES20");
	  }

	  public static void glBindTexture(int target, int texture)
	  {
		gLES20.CallStatic("glBindTexture", target, texture);
	  }

	  /// <summary>
	  /// Example: with n = 1, textures = new int[1] and offset = 0, the new texture name ends up in
	  /// textures[0] after the copy-back below.
	  /// </summary>
	  public static void glGenTextures(int n, int[] textures, int offset)
	  {
		// Java fills a copy of the array it is handed, so the ids are read back from that copy.
		System.IntPtr a = AndroidJNIHelper.ConvertToJNIArray(textures);
		// The signature "(I[II)V" matches int, int[], int returning void. The true marks the
		// lookup as a static method.
		AndroidJNI.CallStaticVoidMethod(gLES20.GetRawClass(), AndroidJNIHelper.GetMethodID(gLES20.GetRawClass(), "glGenTextures", "(I[II)V", true), new jvalue[] { new jvalue { i = n }, new jvalue { l = a }, new jvalue { i = offset } });
		AndroidJNI.FromIntArray(a).CopyTo(textures, 0);
		AndroidJNI.DeleteLocalRef(a);
	  }

	  public static void glTexParameterf(int target, int pname, float param)
	  {
		gLES20.CallStatic("glTexParameterf", target, pname, param);
	  }

	  public static void glUniformMatrix4fv(int location, int count, bool transpose, float[] value, int offset)
	  {
		gLES20.CallStatic("glUniformMatrix4fv", location, count, transpose, value, offset);
	  }

	  /// <summary>
	  /// These constants are read from Java on every access instead of being cached.
	  /// </summary>
	  public static int GL_TEXTURE_MIN_FILTER { get { return gLES20.GetStatic<int>("GL_TEXTURE_MIN_FILTER"); } }
	  public static int GL_TEXTURE_MAG_FILTER { get { return gLES20.GetStatic<int>("GL_TEXTURE_MAG_FILTER"); } }
	  public static int GL_NEAREST { get { return gLES20.GetStatic<int>("GL_NEAREST"); } }
	  public static int GL_LINEAR { get { return gLES20.GetStatic<int>("GL_LINEAR"); } }
	}

	public class GLES11Ext
	{
	  public static AndroidJavaObject gLES11Ext;
	  static GLES11Ext()
	  {
		gLES11Ext = new AndroidJavaObject("android.opengl.GLES11Ext");
	  }

	  /// <summary>
	  /// Read from GLES11Ext when the field lookup succeeds. If it throws, the getter returns a
	  /// fixed value instead of propagating the exception.
	  /// </summary>
	  public static int GL_TEXTURE_EXTERNAL_OES
	  {
		get
		{
		  try
		  {
			return gLES11Ext.GetStatic<int>("GL_TEXTURE_EXTERNAL_OES");
		  }
		  catch (System.Exception)
		  {
			return 0x8d65;
		  }
		}
	  }
	}

	public class Sensors
	{
	  private string type = string.Empty;
	  /// <summary>
	  /// type must be the name of a static int field on android.hardware.Sensor, such as
	  /// "TYPE_LIGHT". The constructor reads that field to pick the device's default sensor and
	  /// registers a fresh listener for it at the normal delay.
	  /// </summary>
	  public Sensors(string type)
	  {
		this.type = type;
		// The sensor manager is static and fetched only once. Every Sensors instance after the
		// first reuses it.
		if (mSensorManager == null)
		{
		  mSensorManager = UnityPlayer.currentActivity.Call<AndroidJavaObject>("getSystemService", new AndroidJavaClass("android.content.Context").GetStatic<string>("SENSOR_SERVICE"));
		}
		sensor = mSensorManager.Call<AndroidJavaObject>("getDefaultSensor", new AndroidJavaClass("android.hardware.Sensor").GetStatic<int>(type));
		sel = new SensorEventListener();
		mSensorManager.Call<bool>("registerListener", sel, sensor, new AndroidJavaClass("android.hardware.SensorManager").GetStatic<int>("SENSOR_DELAY_NORMAL"));
		// Adding the instance to this static list keeps a reference to it, so it stays reachable
		// and its finalizer does not run while it is listed.
		sensors.Add(this);
	  }
	  private static List<Sensors> sensors = new List<Sensors>();
	  private static Sensors mProximity;
	  /// <summary>
	  /// Built lazily on first read. The value stays 0 until Android delivers the first sensor
	  /// event, and after that it is the latest reading.
	  /// </summary>
	  public static float Proximity
	  {
		get
		{
		  if (mProximity == null)
		  {
			mProximity = new Sensors("TYPE_PROXIMITY");
		  }
		  // Returns the first element of the last event's values array, as stored by the listener.
		  return mProximity.sel.value;
		}
	  }

	  private static Sensors mLight;
	  public static float Light
	  {
		get
		{
		  if (mLight == null)
		  {
			mLight = new Sensors("TYPE_LIGHT");
		  }
		  return mLight.sel.value;
		}
	  }

	  private static Sensors mTemperature;
	  public static float Temperature
	  {
		get
		{
		  if (mTemperature == null)
		  {
			mTemperature = new Sensors("TYPE_TEMPERATURE");
		  }
		  return mTemperature.sel.value;
		}
	  }

	  public SensorEventListener sel;
	  private AndroidJavaObject sensor;
	  private static AndroidJavaObject mSensorManager;

	  /// <summary>
	  /// Unregisters this instance's listener from the shared manager when the instance is
	  /// finalized.
	  /// </summary>
	  ~ Sensors()
	  {
		if (mSensorManager != null)
		{
		  mSensorManager.Call("unregisterListener", sel);
		}
	  }

	  public class SensorEventListener : AndroidJavaProxy
	  {
		public SensorEventListener() : base("android.hardware.SensorEventListener") { }

		public float value;
		public void onAccuracyChanged(AndroidJavaObject sensor, int accuracy)
		{
		}

		public void onSensorChanged(AndroidJavaObject SensorEvent)
		{
		  // Only values[0] is kept. For the proximity, light and temperature sensors that is the
		  // single reported reading.
		  value = SensorEvent.Get<float[]>("values")[0];
		}
	  }
	}

	public static AndroidJavaObject getClass()
	{
	  return UnityPlayer.currentActivity.Call<AndroidJavaObject>("getClass");
	}

	public static AndroidJavaObject getApplicationContext()
	{
	  return UnityPlayer.currentActivity.Call<AndroidJavaObject>("getApplicationContext");
	}

	public static AndroidJavaObject getSystemService(string service)
	{
	  return UnityPlayer.currentActivity.Call<AndroidJavaObject>("getSystemService", new AndroidJavaClass("android.content.Context").GetStatic<string>(service));
	}

	/// <summary>
	/// The text is used as the ticker, the title and the detail line alike. Tapping the
	/// notification opens this activity's class through a PendingIntent with request code 0 and no
	/// flags.
	/// </summary>
	public static void notify(string text, bool ongoing = false)
	{
	  Notification mNotification = new Notification(android.R.drawable.stat_notify_more, text, ASystem.currentTimeMillis());
	  string title = text;
	  string details = text;
	  AndroidJavaObject context = getApplicationContext();
	  Intent notificationIntent = new Intent(context, getClass());
	  mNotification.setLatestEventInfo(context, title, details, PendingIntent.getActivity(getApplicationContext(), 0, notificationIntent, 0));
	  int NOTIFICATION_ID = 0;
	  // The ID is fixed at 0, so each call replaces the notification posted by the previous call
	  // rather than adding another one.
	  getSystemService("NOTIFICATION_SERVICE").Call("notify", NOTIFICATION_ID, mNotification.ajo);
	}

	public static string speechToText()
	{
	  // A SpeechRecognizer may only be used on the app's main thread, so it is made and started there.
	  UnityPlayer.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
	  {
		// Each call builds a new recognizer with a new listener. createSpeechRecognizer destroys
		// the one made by the previous call.
		SpeechRecognizer speechRecognizer = SpeechRecognizer.createSpeechRecognizer(UnityPlayer.currentActivity);
		speechRecognizer.setRecognitionListener(new RecognitionListener());
		Intent speechRecognizerIntent = new Intent(RecognizerIntent.ACTION_RECOGNIZE_SPEECH);
		speechRecognizerIntent.putExtra(RecognizerIntent.EXTRA_LANGUAGE_MODEL, RecognizerIntent.LANGUAGE_MODEL_FREE_FORM);
		speechRecognizerIntent.putExtra(RecognizerIntent.EXTRA_CALLING_PACKAGE, "voice.recognition.test");
		// Asks for up to 5 candidate transcripts. onResults appends every candidate it receives to
		// RecognitionListener.text.
		speechRecognizerIntent.putExtra(RecognizerIntent.EXTRA_MAX_RESULTS, 5);
		speechRecognizer.startListening(speechRecognizerIntent);
	  }));
	  // The runnable is only queued, so this returns RecognitionListener.text as it stands at this
	  // moment, holding whatever onResults calls have appended so far.
	  return RecognitionListener.text;
	}

	public static void speak(string text)
	{
	  // The TextToSpeech constructor stores the text, and the engine speaks it from its init
	  // callback, so this call returns before any speech begins.
	  new TextToSpeech(text);
	}

	public class WebcamFace : MonoBehaviour
	{
	  public MeshRenderer webcam;
	  public FilterMode fm;
	  public TextureWrapMode twm;
	  public Vector2 ts;
	  private AndroidJavaObject bitmap, fd;
	  private AndroidJavaObject[] faces;
	  private AndroidJavaClass AColor;
	  private int[] pixels;
	  private Color[] c;
	  public Text eyesDistance;
	  private Camera mCamera;
	  private int max = 255;
	  private void Start()
	  {
		StartFaceDetection();
	  }

	  public static void HideStatusBar()
	  {
		// The fullscreen flag is set only below API 16, on the UI thread, the only one that may change the window.
		if (new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT") < 16)
		{
		  // The activity is looked up again inside the runnable. The same flag value is passed as
		  // both value and mask, which sets only FLAG_FULLSCREEN and leaves the other window flags
		  // as they were.
		  UnityPlayer.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getWindow").Call("setFlags", new AndroidJavaClass("android.view.WindowManager$LayoutParams").GetStatic<int>("FLAG_FULLSCREEN"), new AndroidJavaClass("android.view.WindowManager$LayoutParams").GetStatic<int>("FLAG_FULLSCREEN"))));
		}
	  }

	  void Update()
	  {
	  }

	  /// <summary>
	  /// Opens the back camera and starts face detection on its preview; Start calls it, so the camera is
	  /// open before OnApplicationQuit.
	  /// </summary>
	  void StartFaceDetection()
	  {
		mCamera = Android.Camera.open();
		mCamera.setFaceDetectionListener(new MyFaceDetectionListener());
		// The preview is stopped and started again before face detection begins, since detection
		// runs on a live preview.
		mCamera.stopPreview();
		mCamera.startPreview();
		mCamera.startFaceDetection();
	  }

	  void OnApplicationQuit()
	  {
		// The callbacks are cleared before release, so Java holds no listeners once the camera is
		// freed. mCamera is nulled afterwards so the released camera is not reused.
		mCamera.setPreviewCallback(null);
		mCamera.setFaceDetectionListener(null);
		mCamera.setErrorCallback(null);
		mCamera.release();
		mCamera = null;
	  }
	}

	public class Camera
	{
	  public AndroidJavaObject camera;

	  public void setFaceDetectionListener(MyFaceDetectionListener s)
	  {
		camera.Call("setFaceDetectionListener", s);
	  }

	  public static Android.Camera open()
	  {
		Android.Camera c = new Android.Camera();
		// Calls the no-argument Camera.open, which returns null when the device has no back-facing
		// camera.
		c.camera = new AndroidJavaClass("android.hardware.Camera").CallStatic<AndroidJavaObject>("open");
		return c;
	  }

	  public void stopPreview()
	  {
		camera.Call("stopPreview");

	  }

	  public void startPreview()
	  {
		camera.Call("startPreview");
	  }

	  public void startFaceDetection()
	  {
		camera.Call("startFaceDetection");
	  }

	  public void setPreviewCallback(AndroidJavaObject a)
	  {
		camera.Call("setPreviewCallback", a);
	  }

	  public void setErrorCallback(AndroidJavaObject a)
	  {
		camera.Call("setErrorCallback", a);
	  }

	  public void release()
	  {
		camera.Call("release");
	  }
	}

	public class MyFaceDetectionListener : AndroidJavaProxy
	{
	  public MyFaceDetectionListener() : base("android.hardware.Camera$FaceDetectionListener")
	  {
	  }

	  public Vector2 LeftEye;
	  public Vector2 RightEye;
	  public Vector2 Mouth;
	  public Rect rect;
	  public int facesCount;
	  /// <summary>
	  /// Android calls this on each detection pass with the faces found in that pass.
	  /// </summary>
	  public void onFaceDetection(AndroidJavaObject[] faces, AndroidJavaObject camera)
	  {
		// Only the first face's landmarks and rect are kept. When there are no faces, facesCount
		// drops to 0 and the landmarks keep the last face's values.
		facesCount = faces.Length;
		if (faces.Length > 0)
		{
		  AndroidJavaObject leftEye = faces[0].Get<AndroidJavaObject>("leftEye");
		  LeftEye = new Vector2(leftEye.Get<int>("x"), leftEye.Get<int>("y"));
		  AndroidJavaObject rightEye = faces[0].Get<AndroidJavaObject>("rightEye");
		  RightEye = new Vector2(rightEye.Get<int>("x"), rightEye.Get<int>("y"));
		  AndroidJavaObject mouth = faces[0].Get<AndroidJavaObject>("mouth");
		  Mouth = new Vector2(mouth.Get<int>("x"), mouth.Get<int>("y"));
		  AndroidJavaObject rect = faces[0].Get<AndroidJavaObject>("rect");
		  // Example: left -300, top -200, right 100, bottom 250 gives Rect(-300, -200, 400, 450),
		  // where width is right minus left and height is bottom minus top.
		  this.rect = new Rect(rect.Get<int>("left"), rect.Get<int>("top"), rect.Get<int>("right") - rect.Get<int>("left"), rect.Get<int>("bottom") - rect.Get<int>("top"));
		}
	  }
	}

	public class Notification
	{
	  public AndroidJavaObject ajo;
	  private int icon;
	  private string tickerText;
	  private long when;
	  /// <summary>
	  /// The three arguments are kept in fields so setLatestEventInfo can rebuild the notification
	  /// with a Builder on newer systems.
	  /// </summary>
	  public Notification(int icon, string tickerText, long when)
	  {
		ajo = new AndroidJavaObject("android.app.Notification", icon, tickerText, when);
		this.icon = icon;
		this.tickerText = tickerText;
		this.when = when;
	  }

	  public void setLatestEventInfo(AndroidJavaObject context, string title, string details, AndroidJavaObject pintent)
	  {
		// Android 6 (API 23) removed setLatestEventInfo, so from there on the notification is built
		// anew with Notification.Builder from the same icon, ticker, time, texts and intent.
		if (new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT") >= 23)
		{
		  // The built Notification replaces ajo, so callers must read ajo after this call, as
		  // Android.notify does.
		  ajo = new AndroidJavaObject("android.app.Notification$Builder", context).Call<AndroidJavaObject>("setSmallIcon", icon).Call<AndroidJavaObject>("setTicker", tickerText).Call<AndroidJavaObject>("setWhen", when)
			.Call<AndroidJavaObject>("setContentTitle", title).Call<AndroidJavaObject>("setContentText", details).Call<AndroidJavaObject>("setContentIntent", pintent).Call<AndroidJavaObject>("build");
		}
		else
		{
		  ajo.Call("setLatestEventInfo", context, title, details, pintent);
		}
	  }
	}

	public class android
	{
	  public class R
	  {
		public class drawable
		{
		  /// <summary>
		  /// Each property reads the resource ID from android.R.drawable on every access.
		  /// </summary>
		  private static AndroidJavaClass ajc = new AndroidJavaClass("android.R$drawable");
		  public static int stat_notify_more
		  {
			get
			{
			  return ajc.GetStatic<int>("stat_notify_more");
			}
		  }
		  public static int app_icon
		  {
			get
			{
			  return ajc.GetStatic<int>("app_icon");
			}
		  }
		}
	  }
	}

	public class ASystem
	{
	  private static AndroidJavaClass ajc = new AndroidJavaClass("java.lang.System");
	  public static long currentTimeMillis()
	  {
		return ajc.CallStatic<long>("currentTimeMillis");
	  }
	}

	public class PendingIntent
	{
	  private static AndroidJavaClass ajc = new AndroidJavaClass("android.app.PendingIntent");
	  public static AndroidJavaObject getActivity(AndroidJavaObject context, int requestCode, Intent intent, int flags)
	  {
		// Passes the inner Java Intent, not the C# wrapper.
		return ajc.CallStatic<AndroidJavaObject>("getActivity", context, requestCode, intent.ajo, flags);
	  }
	}

	public class Locale
	{
	  private static AndroidJavaClass ajc = new AndroidJavaClass("java.util.Locale");
	  public static AndroidJavaObject US
	  {
		get
		{
		  return ajc.GetStatic<AndroidJavaObject>("US");
		}
	  }
	}

	public class TextToSpeech
	{
	  public AndroidJavaObject ajo;
	  public static string text = string.Empty;
	  /// <summary>
	  /// pitch and speechRate default to 1, the normal pitch and rate, and are applied as soon as
	  /// the engine object exists. onInit may still arrive later.
	  /// </summary>
	  public TextToSpeech(string text, float pitch = 1, float speechRate = 1)
	  {
		// The init listener reads the static tts and text, so constructing a second TextToSpeech
		// before the first finishes initialising makes both callbacks speak the second text with
		// the second engine. The previous call's engine is shut down first, so engines and their
		// service connections do not pile up.
		if (OnInitListener.tts != null) OnInitListener.tts.ajo.Call("shutdown");
		// The static tts and text set here are what onInit reads, whichever listener instance
		// Android calls.
		OnInitListener.tts = this;
		TextToSpeech.text = text;
		ajo = new AndroidJavaObject("android.speech.tts.TextToSpeech", UnityPlayer.currentActivity, new OnInitListener());
		setPitch(pitch);
		setSpeechRate(speechRate);
	  }

	  /// <summary>
	  /// This constructor leaves OnInitListener.tts and text unchanged, so a listener passed here
	  /// speaks through whatever the static tts last pointed to.
	  /// </summary>
	  public TextToSpeech(AndroidJavaObject context, OnInitListener listener)
	  {
		ajo = new AndroidJavaObject("android.speech.tts.TextToSpeech", context, listener);
	  }
	  public class OnInitListener : AndroidJavaProxy
	  {
		public static TextToSpeech tts;
		public OnInitListener() : base("android.speech.tts.TextToSpeech$OnInitListener")
		{
		}

		/// <summary>
		/// Speech is attempted only when the engine reports SUCCESS and setLanguage to US English
		/// returns neither missing-data nor not-supported. Every other result is silently ignored.
		/// </summary>
		public void onInit(int status)
		{
		  if (status == TextToSpeech.SUCCESS)
		  {
			int result = tts.setLanguage(Android.Locale.US);
			if (result == LANG_MISSING_DATA || result == LANG_NOT_SUPPORTED)
			{

			}
			else
			{
			  // QUEUE_FLUSH drops anything this engine still has queued and speaks the new text
			  // right away. The null passes no extra parameters.
			  tts.speak(text, QUEUE_FLUSH, null);

			}
		  }
		  else
		  {

		  }
		}
	  }
	  /// <summary>
	  /// The constants below are read from Java on each access.
	  /// </summary>
	  private static AndroidJavaClass ajc = new AndroidJavaClass("android.speech.tts.TextToSpeech");
	  public static int LANG_MISSING_DATA
	  {
		get
		{
		  return ajc.GetStatic<int>("LANG_MISSING_DATA");
		}
	  }
	  public static int LANG_NOT_SUPPORTED
	  {
		get
		{
		  return ajc.GetStatic<int>("LANG_NOT_SUPPORTED");
		}
	  }
	  public static int SUCCESS
	  {
		get
		{
		  return ajc.GetStatic<int>("SUCCESS");
		}
	  }
	  public static int QUEUE_FLUSH
	  {
		get
		{
		  return ajc.GetStatic<int>("QUEUE_FLUSH");
		}
	  }

	  public int setLanguage(AndroidJavaObject locale)
	  {
		return ajo.Call<int>("setLanguage", locale);
	  }

	  /// <summary>
	  /// This matches Java's speak(String, int, HashMap) overload by arguments. The return value is
	  /// the engine's success or error code.
	  /// </summary>
	  public int speak(string text, int queueMode, AndroidJavaObject params1)
	  {
		return ajo.Call<int>("speak", text, queueMode, params1);
	  }

	  public int setPitch(float pitch)
	  {
		return ajo.Call<int>("setPitch", pitch);
	  }

	  public int setSpeechRate(float speechRate)
	  {
		return ajo.Call<int>("setSpeechRate", speechRate);
	  }
	}

	public class RecognizerIntent
	{
	  private static AndroidJavaClass ajc = new AndroidJavaClass("android.speech.RecognizerIntent");
	  public static string ACTION_RECOGNIZE_SPEECH
	  {
		get
		{
		  return ajc.GetStatic<string>("ACTION_RECOGNIZE_SPEECH");
		}
	  }
	  public static string EXTRA_LANGUAGE_MODEL
	  {
		get
		{
		  return ajc.GetStatic<string>("EXTRA_LANGUAGE_MODEL");
		}
	  }
	  public static string LANGUAGE_MODEL_FREE_FORM
	  {
		get
		{
		  return ajc.GetStatic<string>("LANGUAGE_MODEL_FREE_FORM");
		}
	  }
	  public static string EXTRA_CALLING_PACKAGE
	  {
		get
		{
		  return ajc.GetStatic<string>("EXTRA_CALLING_PACKAGE");
		}
	  }
	  /// <summary>
	  /// Holds the extra's key name. Intent.putExtra(string, int) pairs it with the count.
	  /// </summary>
	  public static string EXTRA_MAX_RESULTS
	  {
		get
		{
		  return ajc.GetStatic<string>("EXTRA_MAX_RESULTS");
		}
	  }
	}

	public class Intent
	{
	  public AndroidJavaObject ajo;
	  public Intent(string action)
	  {
		ajo = new AndroidJavaObject("android.content.Intent", action);
	  }

	  public Intent(string action, AndroidJavaObject class1)
	  {
		ajo = new AndroidJavaObject("android.content.Intent", action, class1);
	  }

	  public Intent(AndroidJavaObject t, AndroidJavaObject class1)
	  {
		ajo = new AndroidJavaObject("android.content.Intent", t, class1);
	  }

	  /// <summary>
	  /// Both putExtra overloads return this wrapper rather than the Java result, so calls can be
	  /// chained on the C# side.
	  /// </summary>
	  public Intent putExtra(string name, string value)
	  {
		ajo.Call<AndroidJavaObject>("putExtra", name, value);
		return this;
	  }

	  public Intent putExtra(string name, int value)
	  {
		ajo.Call<AndroidJavaObject>("putExtra", name, value);
		return this;
	  }
	}

	public class SpeechRecognizer
	{
	  /// <summary>
	  /// The Java recognizer and its wrapper are both static. Every instance method acts on the
	  /// most recently created recognizer.
	  /// </summary>
	  private static AndroidJavaObject ajo;
	  private static AndroidJavaClass ajc = new AndroidJavaClass("android.speech.SpeechRecognizer");
	  private static Android.SpeechRecognizer sr = new SpeechRecognizer();

	  public static SpeechRecognizer createSpeechRecognizer(AndroidJavaObject activity)
	  {
		// Each call replaces the shared static recognizer object and returns the same singleton
		// wrapper, so only the most recently created recognizer is reachable; the one it replaces is
		// destroyed, which releases its connection to the recognition service.
		if (ajo != null) ajo.Call("destroy");
		ajo = ajc.CallStatic<AndroidJavaObject>("createSpeechRecognizer", activity);
		return sr;
	  }

	  public void setRecognitionListener(RecognitionListener recognitionListener)
	  {
		ajo.Call("setRecognitionListener", recognitionListener);
	  }

	  public void startListening(Intent recognizerIntent)
	  {
		ajo.Call("startListening", recognizerIntent.ajo);
	  }

	  public static string RESULTS_RECOGNITION
	  {
		get
		{
		  return ajc.GetStatic<string>("RESULTS_RECOGNITION");
		}
	  }
	}

	public class RecognitionListener : AndroidJavaProxy
	{
	  public RecognitionListener() : base("android.speech.RecognitionListener")
	  {
	  }

	  public static string text = string.Empty;
	  public void onResults(AndroidJavaObject results)
	  {
		// getStringArrayList with this key yields the candidate transcripts, best first.
		AndroidJavaObject matches = results.Call<AndroidJavaObject>("getStringArrayList", SpeechRecognizer.RESULTS_RECOGNITION);
		for (int i = 0; i < matches.Call<int>("size"); i++)
		{
		  // Candidates are concatenated with no separator, and text is never cleared. For example,
		  // results "hi" then "high" append "hihigh" to whatever was there before.
		  text += matches.Call<string>("get", i);
		}
	  }

	  public void onReadyForSpeech(AndroidJavaObject Params)
	  {
	  }

	  public void onBeginningOfSpeech()
	  {
	  }

	  public void onRmsChanged(float rmsdB)
	  {
	  }

	  public void onBufferReceived(byte[] buffer)
	  {
	  }

	  public void onEndOfSpeech()
	  {
	  }

	  public void onError(int error)
	  {
	  }

	  public void onPartialResults(AndroidJavaObject partialResults)
	  {
	  }

	  public void onEvent(int eventType, AndroidJavaObject Params)
	  {
	  }
	}

	/// <summary>
	/// These forward to the lazily created Sensors instances, so the first read of each one
	/// registers its sensor.
	/// </summary>
	public static float proximity{get{return Sensors.Proximity;}}
	public static float light{get{return Sensors.Light;}}
	public static float temperature{get{return Sensors.Temperature;}}

	public static float screenBrightness
	{
	  get
	  {
		// Reads the current window attributes on the calling thread. A value set just before
		// through Set may not be visible yet, because Set only queues its change.
		return Get<float>("screenBrightness");
	  }
	  set
	  {
		// value is written into the field of WindowManager.LayoutParams that has this name. For
		// screenBrightness, a negative value means the window follows the system brightness.
		Set("screenBrightness", value);
	  }
	}
	public static float transparency
	{
	  get
	  {
		return Get<float>("alpha");
	  }
	  set
	  {
		Set("alpha", value);
	  }
	}
	public static float dimAmount
	{
	  get
	  {
		return Get<float>("dimAmount");
	  }
	  set
	  {
		Set("dimAmount", value);
	  }
	}
	public static int x
	{
	  get
	  {
		return Get<int>("x");
	  }
	  set
	  {
		Set("x", value);
	  }
	}
	public static int y
	{
	  get
	  {
		return Get<int>("y");
	  }
	  set
	  {
		Set("y", value);
	  }
	}

	/// <summary>
	/// Window attributes must be read, changed and written back through setAttributes, on the UI
	/// thread, the only one that may change the window. Changing the fetched copy alone does not
	/// affect the window.
	/// </summary>
	private static void Set<T>(string s, T value)
	{
	  // Get and getWindow run on the calling thread, while this change runs later on the UI
	  // thread, so a read right after a write can still return the old value.
	  UnityPlayer.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
	  {
		AndroidJavaObject o = getWindow().Call<AndroidJavaObject>("getAttributes");
		// T must match the Java field's type, float or int, for the reflective set to find the
		// field.
		o.Set<T>(s, value);
		getWindow().Call("setAttributes", o);
	  }));
	}

	private static T Get<T>(string s)
	{
	  return getWindow().Call<AndroidJavaObject>("getAttributes").Get<T>(s);
	}

	public static AndroidJavaObject getWindow()
	{
	  return UnityPlayer.currentActivity.Call<AndroidJavaObject>("getWindow");
	}
  }
