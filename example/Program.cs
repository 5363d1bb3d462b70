// The host's part: builds one scene in code with the project's scripts on GameObjects, on the
// Android device stand-in, runs frames with a short scripted input and prints what the scripts did.
extern alias part2;
using System;
using AndroidStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

static class Program {
	static void Main() {
		// The screen line is printed before Screen.width is set to 1000 and later to 1280 below,
		// so it shows the starting size.
		Player.Reset();
		Console.WriteLine("Screen " + Screen.width + "x" + Screen.height + " at " + Screen.dpi + " dpi, platform " + Application.platform);

		// Resize: an orthographic camera of size 5 at aspect 1.6 and a quad laid out for a 30x20 area.
		Camera ortho = new GameObject("ortho camera", typeof(Camera)).GetComponent<Camera>();
		ortho.transform.position = new Vector3(0, 0, -10);
		ortho.orthographic = true;
		ortho.aspect = 1.6f;
		GameObject quad = new GameObject("quad", typeof(MeshRenderer));
		quad.transform.position = new Vector3(15, 10, 3);
		quad.AddComponent<Resize>().cam = ortho;

		// Destroy: a box that goes when clicked.
		GameObject box = new GameObject("clickable box");
		box.AddComponent<Destroy>();

		// DisplayScript: the main camera on display 1, an external camera on display 2.
		Display.displays = new[] { new Display(), new Display() };
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
		mainCamera.tag = "MainCamera";
		Camera external = new GameObject("external camera", typeof(Camera)).GetComponent<Camera>();
		mainCamera.AddComponent<DisplayScript>().extCam = external;

		// Glass (001_part): a pane between a front and a behind camera 10 apart, three refraction sizes.
		Screen.width = 1000;
		Camera front = new GameObject("front camera", typeof(Camera)).GetComponent<Camera>();
		Camera behind = new GameObject("behind camera", typeof(Camera)).GetComponent<Camera>();
		behind.transform.position = new Vector3(0, 0, 10);
		behind.transform.localEulerAngles = new Vector3(0, 45, 0);
		// The cast picks the Shader overload of the constructor; the host only reads mainTexture
		// and mainTextureOffset back from this material.
		Material paneMaterial = new Material((Shader)null);
		GameObject pane = new GameObject("glass pane");
		pane.transform.position = new Vector3(0, 0, 5);
		Glass paneGlass = pane.AddComponent<Glass>();
		paneGlass.glass = new[] { paneMaterial };
		paneGlass.Front = new[] { front };
		paneGlass.Behind = new[] { behind };
		paneGlass.refractions = new[] { new RenderTexture(256, 256, 16), new RenderTexture(512, 512, 16), new RenderTexture(1024, 1024, 16) };

		// Glass (002_part): a ball with cubemap reflection and refraction.
		GameObject ball = new GameObject("glass ball", typeof(MeshRenderer));
		ball.transform.position = new Vector3(0, 0, 5);
		Material ballMaterial = new Material((Shader)null);
		// The host keeps ballMaterial so that after the frame it can read "_Cube" and
		// "_Refraction" back from the same instance.
		ball.GetComponent<Renderer>().sharedMaterial = ballMaterial;
		// The extern alias picks the second Glass type, which has the same name as the first, from
		// the assembly referenced as part2.
		part2::Glass ballGlass = ball.AddComponent<part2::Glass>();

		Player.RunFrame();
		Console.WriteLine("DisplayScript: display 2 active " + Display.displays[1].active + " at " + Display.displays[1].width + "x" + Display.displays[1].height
			+ "@" + Display.displays[1].refreshRate + ", rendered at " + Display.displays[1].renderingWidth + "x" + Display.displays[1].renderingHeight
			+ "; external camera on display 2: " + external.targetColorBuffer.IsFor(Display.displays[1], true));
		Console.WriteLine("Glass (001): lod texture " + paneMaterial.mainTexture.width + " wide, offset x " + paneMaterial.mainTextureOffset.x.ToString("F3")
			+ ", pane faces " + pane.transform.forward);
		// GetTexture is cast to RenderTexture; if either texture was not set during the first
		// frame, the cast gives null and the width read below throws.
		RenderTexture cube = (RenderTexture)ballMaterial.GetTexture("_Cube"), refraction = (RenderTexture)ballMaterial.GetTexture("_Refraction");
		Console.WriteLine("Glass (002): hidden cameras " + ballGlass.cam.gameObject.name + " and " + ballGlass.refractivecam.gameObject.name
			+ " (enabled " + ballGlass.cam.enabled + ", FOV " + ballGlass.cam.fieldOfView + "); _Cube " + cube.width + "x" + cube.height
			+ " faces " + string.Join(",", cube.renderedFaceMasks) + "; _Refraction faces " + string.Join(",", refraction.renderedFaceMasks)
			+ "; refractive near clip " + ballGlass.refractivecam.nearClipPlane);
		Console.WriteLine("Resize: quad moved to " + quad.transform.position + ", scale (" + quad.transform.localScale.x.ToString("F3") + ", "
			+ quad.transform.localScale.y + ", " + quad.transform.localScale.z + ")");

		Player.SendMessage(box, "OnMouseDown");
		Player.RunFrame();
		// The test uses UnityEngine.Object's bool conversion, which is false once the object is
		// destroyed even though the C# reference remains.
		Console.WriteLine("Destroy: after a click the box is " + (box ? "still there" : "gone"));

		ballGlass.oneFacePerFrame = true;
		while (Time.frameCount < 10) Player.RunFrame();
		var masks = ((RenderTexture)ballMaterial.GetTexture("_Cube")).renderedFaceMasks;
		Console.WriteLine("Glass (002): one face per frame, frame 10 renders face mask " + masks[masks.Count - 1] + " into the cubemap kept since frame 1 (masks " + string.Join(",", masks) + ")");
		behind.transform.localEulerAngles = new Vector3(0, 315, 0);
		// Escape is held for this single frame only and released right after, so it counts as one
		// press.
		Input.SetKey(KeyCode.Escape, true);
		Player.RunFrame();
		Input.SetKey(KeyCode.Escape, false);
		Console.WriteLine("Glass (001): behind camera at yaw 315 gives offset x " + paneMaterial.mainTextureOffset.x.ToString("F3") + "; Escape asked Quit: " + Application.quitAsked);
		Screen.width = 1280;
		// The camera is kept in a local before the component is disabled, so it can still be
		// tested afterwards with the destroyed-object bool conversion.
		Camera ballCamera = ballGlass.cam;
		ballGlass.enabled = false;
		Console.WriteLine("Glass (002): disabled, its cubemap camera is " + (ballCamera ? "still there" : "gone"));

		// The three parts share the device record, Screen size and scene, so each one sees the
		// objects and recorded calls left by the ones before it.
		AndroidJobs();
		WindowedCamera();
		StereoRig();
	}

	static void Show(string what, string member) {
		foreach (JavaCall c in Device.Calls(member)) Console.WriteLine("  " + what + ": " + c);
	}

	/// <summary>S3D, Stereoscopy, MovieTexture and the Android helpers on the device stand-in, with a few events fired by the device.</summary>
	static void AndroidJobs() {
		// The device has the vendor classes of SDecKit and LG Real3D.
		Device.AddVendorClass("org.sdeck.SDecKit");
		// Statics are given as name and value pairs: REAL3D_TYPE_SS 1, REAL3D_TYPE_NONE 0 and
		// REAL3D_ORDER_LR 2. Any other static of a vendor class reads as null.
		Device.AddVendorClass("com.lge.real3d.Real3D", "REAL3D_TYPE_SS", 1, "REAL3D_TYPE_NONE", 0, "REAL3D_ORDER_LR", 2);
		Device.AddVendorClass("com.lge.real3d.Real3DInfo");
		GameObject stereo = new GameObject("stereo view");
		stereo.AddComponent<S3D>();
		stereo.AddComponent<Stereoscopy>().Transparent = true;
		GameObject screen = new GameObject("movie screen", typeof(MeshRenderer));
		screen.AddComponent<MovieTexture>().file = "movie.mp4";
		screen.AddComponent<Android.WebcamFace>();
		Color ambient = RenderSettings.ambientLight;
		Player.SendMessage(stereo, "OnApplicationFocus", true);
		Player.RunFrame();
		Player.SendMessage(stereo, "OnApplicationFocus", false);

		Console.WriteLine("S3D:");
		Show("SDecKit", "setTnMode");
		Console.WriteLine("Stereoscopy: surface " + stereo.GetComponent<Stereoscopy>().surfaceView + ", ambient light " + ambient + " -> " + RenderSettings.ambientLight);
		Show("holder", "setFormat");
		Show("surface", "setZOrderOnTop");
		Show("LG", "setReal3DInfo");
		// Find gives null if no Real3DInfo was constructed, and concatenating null prints nothing
		// after "LG:".
		Console.WriteLine("  LG: " + Device.Record.Find(c => c.Class == "com.lge.real3d.Real3DInfo" && c.Kind == "new"));

		Console.WriteLine("MovieTexture:");
		Show("GL", "glGenTextures");
		Show("GL", "glBindTexture");
		Show("player", "setDataSource");
		Show("player", "start");
		JavaCall surfaceTexture = Device.Record.Find(c => c.Class == "android.graphics.SurfaceTexture" && c.Kind == "new");
		((AndroidJavaProxy)Device.Last("setOnFrameAvailableListener").Args[0]).Invoke("onFrameAvailable", new object[] { surfaceTexture.Target });
		Player.RunFrame();
		Player.RunFrame();
		// One frame signal is followed by two frames, and the count shows how many updateTexImage
		// calls they made.
		Console.WriteLine("  after one frame signal and two frames: updateTexImage called " + Device.Calls("updateTexImage").Count + " time(s), uSTMatrix m00 "
			+ screen.GetComponent<Renderer>().material.GetMatrix("uSTMatrix").m00 + ", texture id " + screen.GetComponent<Renderer>().material.mainTexture.GetNativeTexturePtr());

		Console.WriteLine("WebcamFace:");
		Show("camera", "startFaceDetection");
		// The face rect runs from 10 to 110 and from 20 to 70, so it is 100 wide and 50 high.
		AndroidJavaObject face = Device.Make("android.hardware.Camera$Face",
			"leftEye", Device.Make("android.graphics.Point", "x", 1, "y", 2), "rightEye", Device.Make("android.graphics.Point", "x", 3, "y", 4),
			"mouth", Device.Make("android.graphics.Point", "x", 5, "y", 6), "rect", Device.Make("android.graphics.Rect", "left", 10, "top", 20, "right", 110, "bottom", 70));
		Android.MyFaceDetectionListener faces = (Android.MyFaceDetectionListener)Device.Last("setFaceDetectionListener").Args[0];
		faces.Invoke("onFaceDetection", new object[] { new[] { face }, Device.Last("open").Target });
		Console.WriteLine("  one face: left eye " + faces.LeftEye + ", right eye " + faces.RightEye + ", mouth " + faces.Mouth + ", rect " + faces.rect + ", count " + faces.facesCount);
		Player.Broadcast("OnApplicationQuit");
		Show("on quit", "release");
		// The SDK is lowered to 15 before HideStatusBar. Because the device logs a call before
		// running it, a setFlags call made off the UI thread is still listed even though it threw.
		Device.SdkInt = 15;
		Android.WebcamFace.HideStatusBar();
		Show("HideStatusBar at SDK 15", "setFlags");

		float before = Android.proximity;
		((AndroidJavaProxy)Device.Last("registerListener").Args[0]).Invoke("onSensorChanged", new object[] { Device.Make("android.hardware.SensorEvent", "values", new float[] { 3, 0, 0 }) });
		Console.WriteLine("Sensors: proximity " + before + ", after the sensor reports 3: " + Android.proximity);

		Android.notify("Download done");
		Console.WriteLine("notify:");
		Show("notification", "setLatestEventInfo");
		Show("manager", "notify");

		Android.speak("hello");
		AndroidJavaProxy tts = (AndroidJavaProxy)Device.Record.FindLast(c => c.Kind == "new" && c.Class == "android.speech.tts.TextToSpeech").Args[1];
		// An onInit status of 0 is TextToSpeech.SUCCESS as the device defines it.
		tts.Invoke("onInit", new object[] { 0 });
		Console.WriteLine("speak:");
		Show("tts", "speak");

		Android.speechToText();
		((AndroidJavaProxy)Device.Last("setRecognitionListener").Args[0]).Invoke("onResults", new object[] { Device.Bundle("results_recognition", "hello", "hallo") });
		Console.WriteLine("speechToText: after the recognizer's results: \"" + Android.speechToText() + "\"");

		Android.screenBrightness = .5f;
		Android.transparency = .8f;
		Android.dimAmount = .3f;
		Android.x = 10;
		Android.y = 20;
		Console.WriteLine("Window settings: brightness " + Android.screenBrightness + ", transparency " + Android.transparency + ", dim " + Android.dimAmount
			+ ", x " + Android.x + ", y " + Android.y + " (" + Device.Calls("setAttributes").Count + " setAttributes calls so far)");
	}

	static string WindowAttributes() {
		// These are only the attributes that setAttributes has copied into Device.Window; before
		// any such call they read x 0, y 0, width -1 and height -1.
		return "(" + Device.Window.Get<int>("x") + ", " + Device.Window.Get<int>("y") + ", " + Device.Window.Get<int>("width") + ", " + Device.Window.Get<int>("height") + ")";
	}

	static void Touches(params Touch[] frames) {
		// Each touch gets its own frame, and then a frame with no touches ends the gesture, so a
		// tap takes three frames.
		foreach (Touch t in frames) { Input.SetTouches(t); Player.RunFrame(); }
		Input.SetTouches();
		Player.RunFrame();
	}

	static void Tap(GUITexture button) {
		// The GUITexture position is in 0 to 1 screen units, scaled to pixels; for example, x 0.5
		// on the 1280-wide screen gives 640.
		Vector2 at = new Vector2(button.transform.position.x * Screen.width, button.transform.position.y * Screen.height);
		Touches(new Touch(0, at, TouchPhase.Began), new Touch(0, at, TouchPhase.Ended));
		Console.WriteLine("  tap on \"" + button.gameObject.name + "\" at " + at + ": window attributes " + WindowAttributes());
	}

	/// <summary>Camera2: a windowed camera, tapped and dragged with one finger.</summary>
	static void WindowedCamera() {
		GameObject windowed = new GameObject("windowed camera", typeof(Camera), typeof(GUILayer));
		Camera2 window = windowed.AddComponent<Camera2>();
		Player.RunFrame();
		Console.WriteLine("Camera2: translucent theme set: " + (Device.Last("setTheme") != null) + "; window attributes " + WindowAttributes()
			+ "; left border at x " + window.LeftBorder.transform.position.x.ToString("F4") + ", " + window.LeftBorder.transform.localScale.x.ToString("F4") + " wide");
		// The drag moves the finger by +60 in x and -10 in y, from 640, the screen's horizontal
		// centre, to 700.
		Touches(new Touch(0, new Vector2(640, 752), TouchPhase.Began), new Touch(0, new Vector2(700, 742), TouchPhase.Moved), new Touch(0, new Vector2(700, 742), TouchPhase.Ended));
		Console.WriteLine("  title bar dragged from (640, 752) to (700, 742): window attributes " + WindowAttributes());
		Tap(window.maximizeGUITexture);
		// The finger starts 15 pixels from the right edge of the 1280-wide screen and moves 65
		// pixels left.
		Touches(new Touch(0, new Vector2(1265, 400), TouchPhase.Began), new Touch(0, new Vector2(1200, 400), TouchPhase.Moved), new Touch(0, new Vector2(1200, 400), TouchPhase.Ended));
		Console.WriteLine("  right border dragged from x 1265 to 1200: window attributes " + WindowAttributes());
		Tap(window.CenterAndShrinkGUITexture);
		Tap(window.minimizeGUITexture);
		// The started activity's Intent is argument 0, and its action is read from the state the
		// device keeps for it.
		Console.WriteLine("  minimize: started " + Device.State((AndroidJavaObject)Device.Last("startActivity").Args[0], "action") + ", notification \""
			+ Device.Record.FindLast(c => c.Class == "android.app.Notification" && c.Kind == "new").Args[1] + "\" posted");
		Input.SetKey(KeyCode.Escape, true);
		Player.RunFrame();
		Input.SetKey(KeyCode.Escape, false);
		// A second frame runs with Escape released, so the states printed come after the press has
		// ended.
		Player.RunFrame();
		Console.WriteLine("Camera2Activator: after one Escape press Camera2 is " + (window.enabled ? "on" : "off") + ", its GUILayer " + (windowed.GetComponent<GUILayer>().enabled ? "on" : "off"));
	}

	/// <summary>SBS3D: a master camera with image effects split into two eye cameras, focusing boxes.</summary>
	static void StereoRig() {
		GameObject rig = new GameObject("stereo rig", typeof(Camera), typeof(GUILayer), typeof(BloomAndFlares), typeof(DepthOfFieldDeprecated), typeof(SunShafts));
		rig.transform.position = new Vector3(0, 0, -50);
		InputField bloom = new GameObject("bloom field").AddComponent<InputField>();
		bloom.text = "2.5";
		SBS3D sbs = rig.AddComponent<SBS3D>();
		sbs.BloomIntensity = bloom;
		// Both boxes are 10 ahead of the rig at z -40; the second is 3 units to the side.
		GameObject ahead = new GameObject("box ahead", typeof(BoxCollider)), aside = new GameObject("box aside", typeof(BoxCollider));
		ahead.transform.position = new Vector3(0, 0, -40);
		aside.transform.position = new Vector3(3, 0, -40);
		// Two frames run before the eye cameras are read.
		Player.RunFrames(2);

		Console.WriteLine("SBS3D: master clears " + rig.GetComponent<Camera>().clearFlags + ", far clip " + rig.GetComponent<Camera>().farClipPlane
			+ ", its effects on: " + rig.GetComponent<BloomAndFlares>().enabled + "; target " + sbs.target.name + " at " + sbs.target.transform.position);
		foreach (string name in new[] { "left Stereo Camera", "right Stereo Camera" }) {
			Transform eye = rig.transform.FindChild(name);
			Camera c = eye.GetComponent<Camera>();
			Console.WriteLine("  " + name + ": local x " + eye.localPosition.x.ToString("F2") + ", rect " + c.rect + ", aspect " + c.aspect + ", yaw " + eye.localEulerAngles.y.ToString("F4")
				+ ", bloom " + eye.GetComponent<BloomAndFlares>().bloomIntensity + ", focus " + eye.GetComponent<DepthOfFieldDeprecated>().objectFocus);
		}
		sbs.FocusAtCenter = false;
		// The touch is in phase Began for one frame, after which the touch list is cleared.
		Input.SetTouches(new Touch(0, new Vector2(848, 400), TouchPhase.Began));
		Player.RunFrame();
		Input.SetTouches();
		Console.WriteLine("  after a touch at (848, 400) the eyes focus " + rig.transform.FindChild("left Stereo Camera").GetComponent<DepthOfFieldDeprecated>().objectFocus);
	}
}
