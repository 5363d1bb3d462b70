using System.Collections.Generic;
using System.Linq;
using AndroidStandIn;
using UnityEngine;
using Xunit;

public class AndroidJobsTests : Scene {
	/// <summary>
	/// Keeps only the recorded calls whose member is listed, in record order and with repeats, so
	/// an order check ignores any other Java traffic in between.
	/// </summary>
	static List<string> Members(params string[] among) {
		List<string> seen = new List<string>();
		foreach (JavaCall c in Device.Record) if (System.Array.IndexOf(among, c.Member) >= 0) seen.Add(c.Member);
		return seen;
	}

	[Fact]
	public void S3DSendsTheTnModeOnFocusAndDisable() {
		Device.AddVendorClass("org.sdeck.SDecKit");
		GameObject g = new GameObject("s3d");
		S3D s3d = g.AddComponent<S3D>();
		Player.SendMessage(g, "OnApplicationFocus", true);
		Player.SendMessage(g, "OnApplicationFocus", false);
		s3d.enabled = false;
		// Focus gained sends 0x20, then focus lost and disabling each send 0x10, in that order;
		// the expected values are boxed shorts because a boxed int would not equal the recorded
		// short argument.
		Assert.Equal(new object[] { (short)0x20, (short)0x10, (short)0x10 }, Device.Calls("setTnMode").ConvertAll(c => c.Args[0]));

		Device.Reset();
		Player.SendMessage(g, "OnApplicationFocus", true);
		Assert.Empty(Device.Calls("setTnMode"));
	}

	[Fact]
	public void StereoscopyMakesTheSurfaceTransparentAndSwitchesReal3D() {
		// The name and value pairs give the vendor class constants, so the recorded numbers trace
		// back: a Real3DInfo built with (true, 1, 2) means side by side in left-right order, and
		// the later (true, 0, 2) means none.
		Device.AddVendorClass("com.lge.real3d.Real3D", "REAL3D_TYPE_SS", 1, "REAL3D_TYPE_NONE", 0, "REAL3D_ORDER_LR", 2);
		Device.AddVendorClass("com.lge.real3d.Real3DInfo");
		Stereoscopy stereo = new GameObject("stereo").AddComponent<Stereoscopy>();
		stereo.Transparent = true;

		Player.RunFrame();

		Assert.Equal("android.view.SurfaceView", stereo.surfaceView.ClassName);
		Assert.Equal(-3, Device.Last("setFormat").Args[0]);
		Assert.Equal(true, Device.Last("setZOrderOnTop").Args[0]);
		JavaCall info = Device.Record.Find(c => c.Class == "com.lge.real3d.Real3DInfo" && c.Kind == "new");
		Assert.Equal(new object[] { true, 1, 2 }, info.Args);
		Assert.Same(info.Target, Device.Last("setReal3DInfo").Args[0]);
		// The frame raised the ambient light from the stub's .2 to .3; switching stereoscopy off
		// with the false call below puts it back to .2.
		Assert.Equal(.3f, RenderSettings.ambientLight.r, 4);

		Assert.True(stereo.stereoscopy(stereo.surfaceView, false));
		Assert.Equal(new object[] { true, 0, 2 }, Device.Record.FindLast(c => c.Class == "com.lge.real3d.Real3DInfo" && c.Kind == "new").Args);
		Assert.Equal(.2f, RenderSettings.ambientLight.r, 4);
	}

	[Fact]
	public void StereoscopyWithoutVendorClassesStillRecordsTheState() {
		Stereoscopy stereo = new GameObject("stereo").AddComponent<Stereoscopy>();
		Player.RunFrame();
		Assert.Empty(Device.Calls("setFormat"));
		Assert.Equal(.3f, RenderSettings.ambientLight.r, 4);

		// Without the vendor classes the switch still returns true, but it must make no Java call
		// at all, which the unchanged record count proves.
		int calls = Device.Record.Count;
		Assert.True(stereo.stereoscopy(stereo.surfaceView, true));
		Assert.Equal(calls, Device.Record.Count);
	}

	[Fact]
	public void MovieTexturePlaysIntoAnExternalTextureAndLatchesEachFrameOnce() {
		GameObject screen = new GameObject("screen", typeof(MeshRenderer));
		screen.AddComponent<MovieTexture>().file = "movie.mp4";
		Player.RunFrame();

		int id = ((int[])Device.Last("glGenTextures").Args[1])[0];
		Assert.Equal(new object[] { 0x8D65, id }, Device.Last("glBindTexture").Args);
		JavaCall surfaceTexture = Device.Record.Find(c => c.Class == "android.graphics.SurfaceTexture" && c.Kind == "new");
		Assert.Equal(new object[] { id }, surfaceTexture.Args);
		Assert.Equal(new[] { "setOnFrameAvailableListener", "setDataSource", "setSurface", "setLooping", "prepare", "start" },
			Members("setOnFrameAvailableListener", "setDataSource", "setSurface", "setLooping", "prepare", "start"));
		Assert.Equal(new object[] { "movie.mp4" }, Device.Last("setDataSource").Args);
		Assert.Equal(true, Device.Last("setLooping").Args[0]);
		Material material = screen.GetComponent<Renderer>().material;
		Assert.Equal((System.IntPtr)id, material.mainTexture.GetNativeTexturePtr());

		float[] matrix = new float[16];
		for (int k = 0; k < 16; k++) matrix[k] = k;
		// The SurfaceTexture's transform matrix is filled with 0 to 15, so the copy into the
		// material can be checked element by element.
		Device.SetState(surfaceTexture.Target, "matrix", matrix);
		((AndroidJavaProxy)Device.Last("setOnFrameAvailableListener").Args[0]).Invoke("onFrameAvailable", new object[] { surfaceTexture.Target });
		Player.RunFrame();
		Player.RunFrame();

		// One frame-available callback followed by two frames gives a single updateTexImage, so
		// the signal is used once and not on every later frame.
		Assert.Single(Device.Calls("updateTexImage"));
		Matrix4x4 m = material.GetMatrix("uSTMatrix");
		// Array index k lands at row k / 4, column k % 4; for example 6 must sit at row 1, column
		// 2.
		for (int k = 0; k < 16; k++) Assert.Equal(k, m[k / 4, k % 4]);
	}

	[Fact]
	public void SensorsReadZeroUntilTheDeviceReportsAValue() {
		Assert.Equal(0, Android.proximity);
		Assert.Equal(0, Android.light);
		Assert.Equal(0, Android.temperature);
		Assert.Equal(0, Android.proximity);
		List<JavaCall> registered = Device.Calls("registerListener");
		// Four reads cause only three registrations, so the repeated proximity read adds none;
		// each sensor's type is taken from the state of the sensor object passed as the second
		// argument.
		Assert.Equal(new object[] { 8, 5, 7 }, registered.ConvertAll(c => Device.State((AndroidJavaObject)c.Args[1], "type")));

		((AndroidJavaProxy)registered[0].Args[0]).Invoke("onSensorChanged", new object[] { Device.Make("android.hardware.SensorEvent", "values", new float[] { 3, 0, 0 }) });
		// The first listener belongs to proximity: its event sets proximity to 3, while light,
		// which has its own listener, stays 0.
		Assert.Equal(3, Android.proximity);
		Assert.Equal(0, Android.light);
	}

	[Fact]
	public void NotifyPostsANotificationThatReopensTheActivity() {
		Android.notify("Download done");

		JavaCall made = Device.Record.Find(c => c.Class == "android.app.Notification" && c.Kind == "new");
		Assert.Equal(new object[] { 0x0108004f, "Download done" }, new[] { made.Args[0], made.Args[1] });
		Assert.IsType<long>(made.Args[2]);
		JavaCall pending = Device.Last("getActivity");
		Assert.Equal(new object[] { Device.ApplicationContext, 0, 0 }, new[] { pending.Args[0], pending.Args[1], pending.Args[3] });
		Assert.Equal(Device.Activity.ClassName, Device.State((AndroidJavaObject)pending.Args[2], "component"));
		JavaCall info = Device.Last("setLatestEventInfo");
		Assert.Equal(new object[] { Device.ApplicationContext, "Download done", "Download done" }, new[] { info.Args[0], info.Args[1], info.Args[2] });
		Assert.Equal("android.app.PendingIntent", ((AndroidJavaObject)info.Args[3]).ClassName);
		JavaCall notify = Device.Last("notify");
		Assert.Equal(new object[] { 0, made.Target }, notify.Args);

		// At SdkInt 23 the notification comes from a builder instead of the constructor and
		// setLatestEventInfo, and the builder setters are read back as state on the object passed
		// to notify.
		Device.SdkInt = 23;
		Android.notify("Download done");
		AndroidJavaObject shown = (AndroidJavaObject)Device.Last("notify").Args[1];
		Assert.Equal(new object[] { 0x0108004f, "Download done", "Download done", "Download done" }, new[] { "setSmallIcon", "setTicker", "setContentTitle", "setContentText" }.Select(m => Device.State(shown, m)));
		Assert.Equal(Device.Activity.ClassName, Device.State((AndroidJavaObject)Device.State((AndroidJavaObject)Device.State(shown, "setContentIntent"), "intent"), "component"));
	}

	[Fact]
	public void SpeakSpeaksOnlyWhenTheEngineAndLanguageAreReady() {
		Android.speak("hello");
		Assert.Equal(new object[] { 1f }, Device.Last("setPitch").Args);
		Assert.Equal(new object[] { 1f }, Device.Last("setSpeechRate").Args);
		AndroidJavaProxy listener = (AndroidJavaProxy)Device.Record.Find(c => c.Kind == "new" && c.Class == "android.speech.tts.TextToSpeech").Args[1];
		listener.Invoke("onInit", new object[] { 0 });
		Assert.Equal("java.util.Locale", ((AndroidJavaObject)Device.Last("setLanguage").Args[0]).ClassName);
		Assert.Equal(new object[] { "hello", 0, null }, Device.Last("speak").Args);

		// With LanguageResult set to -1, the second engine init must not speak, which leaves only
		// the first speak call.
		Device.LanguageResult = -1;
		Android.speak("hello");
		listener.Invoke("onInit", new object[] { 0 });
		Assert.Single(Device.Calls("speak"));
	}

	[Fact]
	public void SpeechToTextListensAndGathersTheResults() {
		Assert.Equal("", Android.speechToText());

		Assert.Same(Device.Activity, Device.Last("createSpeechRecognizer").Args[0]);
		AndroidJavaObject intent = (AndroidJavaObject)Device.Last("startListening").Args[0];
		Assert.Equal("android.speech.action.RECOGNIZE_SPEECH", Device.State(intent, "action"));
		Assert.Equal(new Dictionary<string, object> { { "android.speech.extra.LANGUAGE_MODEL", "free_form" }, { "calling_package", "voice.recognition.test" }, { "android.speech.extra.MAX_RESULTS", 5 } },
			(Dictionary<string, object>)Device.State(intent, "extras"));
		AndroidJavaProxy listener = (AndroidJavaProxy)Device.Last("setRecognitionListener").Args[0];
		listener.Invoke("onResults", new object[] { Device.Bundle("results_recognition", "hello", "hallo") });
		// The first call returns empty text and starts listening; the next call returns the
		// results delivered through onResults, joined with no separator.
		Assert.Equal("hellohallo", Android.speechToText());
	}

	[Fact]
	public void WindowSettingsAreWrittenThroughSetAttributes() {
		Android.screenBrightness = .5f;
		Android.transparency = .8f;
		Android.dimAmount = .3f;
		Android.x = 10;
		Android.y = 20;

		Assert.Equal(5, Device.Calls("setAttributes").Count);
		Assert.Equal(new object[] { .5f, .8f, .3f, 10, 20 }, new object[] { Android.screenBrightness, Android.transparency, Android.dimAmount, Android.x, Android.y });
		Assert.Equal(20, Device.Window.Get<int>("y"));
	}

	[Fact]
	public void WebcamFaceOpensTheCameraAndTracksTheFirstFace() {
		new GameObject("webcam").AddComponent<Android.WebcamFace>();
		Player.RunFrame();
		Assert.Equal(new[] { "open", "setFaceDetectionListener", "stopPreview", "startPreview", "startFaceDetection" },
			Members("open", "setFaceDetectionListener", "stopPreview", "startPreview", "startFaceDetection"));

		Android.MyFaceDetectionListener listener = (Android.MyFaceDetectionListener)Device.Last("setFaceDetectionListener").Args[0];
		AndroidJavaObject face = Device.Make("android.hardware.Camera$Face",
			"leftEye", Device.Make("android.graphics.Point", "x", 1, "y", 2), "rightEye", Device.Make("android.graphics.Point", "x", 3, "y", 4),
			"mouth", Device.Make("android.graphics.Point", "x", 5, "y", 6), "rect", Device.Make("android.graphics.Rect", "left", 10, "top", 20, "right", 110, "bottom", 70));
		listener.Invoke("onFaceDetection", new object[] { new[] { face }, Device.Last("open").Target });
		// The face rectangle keeps left and top and takes width right minus left and height bottom
		// minus top: 110 − 10 = 100 and 70 − 20 = 50.
		Assert.Equal(new object[] { new Vector2(1, 2), new Vector2(3, 4), new Vector2(5, 6), new Rect(10, 20, 100, 50), 1 },
			new object[] { listener.LeftEye, listener.RightEye, listener.Mouth, listener.rect, listener.facesCount });
		listener.Invoke("onFaceDetection", new object[] { new AndroidJavaObject[0], Device.Last("open").Target });
		Assert.Equal(0, listener.facesCount);

		// The record is cleared so that the order check and Device.Last see only the teardown
		// calls made on OnApplicationQuit.
		Device.Record.Clear();
		Player.Broadcast("OnApplicationQuit");
		Assert.Equal(new[] { "setPreviewCallback", "setFaceDetectionListener", "setErrorCallback", "release" }, Members("setPreviewCallback", "setFaceDetectionListener", "setErrorCallback", "release"));
		Assert.Null(Device.Last("setFaceDetectionListener").Args[0]);
	}

	[Fact]
	public void HideStatusBarSetsFullscreenBelowSdk16Only() {
		Device.SdkInt = 16;
		Android.WebcamFace.HideStatusBar();
		Assert.Empty(Device.Calls("setFlags"));

		Device.SdkInt = 15;
		Android.WebcamFace.HideStatusBar();
		// Below SDK 16 the flag is set with value and mask both 0x400, and the device window's
		// flags then carry that bit.
		Assert.Equal(new object[] { 0x400, 0x400 }, Device.Last("setFlags").Args);
		Assert.Equal(0x400, Device.Window.Get<int>("flags") & 0x400);
	}
}
