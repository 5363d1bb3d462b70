using AndroidStandIn;
using UnityEngine;
using Xunit;

public class Camera2Tests : Scene {
	/// <summary>
	/// .5 × 160 / 2.54 ≈ 31.5 pixels, the border width the frame is checked against; divided by
	/// 1280 below, it gives the border's width as a fraction of the screen.
	/// </summary>
	const float Border = .5f * 160 / 2.54f;

	static Camera2 Window() {
		GameObject g = new GameObject("windowed camera", typeof(Camera), typeof(GUILayer));
		Camera2 window = g.AddComponent<Camera2>();
		Player.RunFrame();
		return window;
	}

	static int[] Attributes() {
		AndroidJavaObject w = Device.Window;
		return new[] { w.Get<int>("x"), w.Get<int>("y"), w.Get<int>("width"), w.Get<int>("height") };
	}

	static void Touches(params Touch[][] frames) {
		foreach (Touch[] touches in frames) { Input.SetTouches(touches); Player.RunFrame(); }
		Input.SetTouches();
		Player.RunFrame();
	}

	static void Tap(Component button) {
		Vector2 at = new Vector2(button.transform.position.x * Screen.width, button.transform.position.y * Screen.height);
		Touches(new[] { new Touch(0, at, TouchPhase.Began) }, new[] { new Touch(0, at, TouchPhase.Ended) });
	}

	static void Drag(Vector2 from, Vector2 to) {
		Touches(new[] { new Touch(0, from, TouchPhase.Began) }, new[] { new Touch(0, to, TouchPhase.Moved) }, new[] { new Touch(0, to, TouchPhase.Ended) });
	}

	/// <summary>
	/// Unlike Touches, this adds no release frame, so the last tuple decides whether the button is
	/// still held.
	/// </summary>
	static void Mouse(params (bool down, Vector2 at)[] frames) {
		Input.mousePresent = true;
		foreach (var frame in frames) { Input.SetMouse(frame.down, frame.at); Player.RunFrame(); }
	}

	static Camera2 NewWindow() {
		Player.Reset();
		Device.Reset();
		return Window();
	}

	[Fact]
	public void AwakeBuildsTheFrameAndSizesTheDeviceWindow() {
		Camera2 window = Window();

		Assert.Equal(0x01030011, Device.Last("setTheme").Args[0]);
		Component[] parts = { window.TitleBar, window.TopBorder, window.LeftBorder, window.RightBorder, window.BottomBorder, window.TopLeftCorner, window.TopRightCorner,
			window.BottomLeftCorner, window.BottomRightCorner, window.minimizeGUITexture, window.CenterAndShrinkGUITexture, window.maximizeGUITexture, window.closeGUITexture, window.Title };
		Assert.Equal(new[] { "TitleBar", "TopBorder", "LeftBorder", "RightBorder", "BottomBorder", "TopLeftCorner", "TopRightCorner", "BottomLeftCorner", "BottomRightCorner",
			"minimize", "center and shrink", "maximize", "close", "Title" }, System.Array.ConvertAll(parts, p => p.gameObject.name));
		Assert.Equal("window title", window.Title.text);
		float cmX = Border / 1280;
		// The left border spans 0 to cmX: its centre sits at cmX / 2 and its scale is cmX, about
		// .0123 and .0246.
		Assert.Equal(cmX / 2, window.LeftBorder.transform.position.x, 5);
		Assert.Equal(cmX, window.LeftBorder.transform.localScale.x, 5);

		Texture2D close = (Texture2D)window.closeGUITexture.texture;
		Assert.Equal(31, close.width);
		for (int i = 0; i < 31; i++) {
			Assert.Equal(Color.black, close.GetPixel(i, i));
			Assert.Equal(Color.black, close.GetPixel(30 - i, i));
		}
		Assert.Equal(Color.clear, close.GetPixel(0, 15));

		Assert.NotEmpty(Device.Calls("runOnUiThread"));
		Assert.NotEmpty(Device.Calls("setAttributes"));
		Assert.Equal(new[] { 0, 0, 1280, 800 }, Attributes());
	}

	[Fact]
	public void ButtonsShrinkMaximizeMinimizeAndClose() {
		Camera2 window = Window();

		Tap(window.CenterAndShrinkGUITexture);
		// Shrinking centres the window at two thirds of 1280×800: width 853, height 533, x = (1280
		// − 853) / 2 ≈ 213 and y = (800 − 533) / 2 ≈ 133.
		Assert.Equal(new[] { 213, 133, 853, 533 }, Attributes());
		Tap(window.maximizeGUITexture);
		Assert.Equal(new[] { 0, 0, 1280, 800 }, Attributes());

		Tap(window.minimizeGUITexture);
		AndroidJavaObject home = (AndroidJavaObject)Device.Last("startActivity").Args[0];
		Assert.Equal("android.intent.action.MAIN", Device.State(home, "action"));
		Assert.Equal(new[] { "android.intent.category.HOME" }, (System.Collections.Generic.List<string>)Device.State(home, "categories"));
		Assert.Equal(0x10000000, Device.State(home, "flags"));
		Assert.Equal("window title", Device.Record.Find(c => c.Class == "android.app.Notification" && c.Kind == "new").Args[1]);
		Assert.Single(Device.Calls("notify"));

		Assert.False(Application.quitAsked);
		Tap(window.closeGUITexture);
		Assert.True(Application.quitAsked);

		NewWindow();
		// After the reset, a screen height of 80 held over three frames must start the home
		// activity exactly once, not once per frame.
		Screen.height = 80;
		Player.RunFrames(3);
		Assert.Single(Device.Calls("startActivity"));

		Player.Reset();
		Application.platform = RuntimePlatform.WindowsPlayer;
		window = Window();
		Transform close = window.closeGUITexture.transform;
		Mouse((true, new Vector2(close.position.x * Screen.width, close.position.y * Screen.height)));
		Assert.True(Application.quitAsked);
	}

	[Fact]
	public void TitleBarDragMovesTheWindow() {
		Window();
		Drag(new Vector2(640, 752), new Vector2(700, 742));
		// Screen y grows upward and window y grows downward, so a drag of +60, −10 in screen
		// pixels moves the window to x 60, y 10.
		Assert.Equal(new[] { 60, 10, 1280, 800 }, Attributes());

		NewWindow();
		// Finger 1 starts on the title bar while finger 0 rests mid-screen; the drag must follow
		// finger 1 and give the same move.
		Touch other = new Touch(0, new Vector2(640, 400), TouchPhase.Moved);
		Touches(new[] { other, new Touch(1, new Vector2(640, 752), TouchPhase.Began) }, new[] { other, new Touch(1, new Vector2(700, 742), TouchPhase.Moved) },
			new[] { other, new Touch(1, new Vector2(700, 742), TouchPhase.Ended) });
		Assert.Equal(new[] { 60, 10, 1280, 800 }, Attributes());

		NewWindow();
		Mouse((true, new Vector2(640, 752)), (true, new Vector2(700, 742)), (false, new Vector2(700, 742)));
		Assert.Equal(new[] { 60, 10, 1280, 800 }, Attributes());
	}

	[Fact]
	public void RightBorderDragResizesAndATooSmallSizeIsRefused() {
		Window();
		Drag(new Vector2(1265, 400), new Vector2(1200, 400));
		// Grabbing the right border 15 pixels in and moving it 65 pixels left narrows the window
		// from 1280 to 1215.
		Assert.Equal(new[] { 0, 0, 1215, 800 }, Attributes());

		NewWindow();
		int calls = Device.Calls("setAttributes").Count;
		// Moving the border to x 10 would leave a width of 1280 − 1255 = 25 pixels, which is
		// refused with no setAttributes call; the title bar drag after it still works.
		Drag(new Vector2(1265, 400), new Vector2(10, 400));
		Assert.Equal(calls, Device.Calls("setAttributes").Count);
		Assert.Equal(new[] { 0, 0, 1280, 800 }, Attributes());
		Drag(new Vector2(640, 752), new Vector2(700, 742));
		Assert.Equal(new[] { 60, 10, 1280, 800 }, Attributes());
	}

	[Fact]
	public void ActivatorTogglesOncePerPress() {
		Camera2 window = Window();
		GUILayer layer = window.GetComponent<GUILayer>();

		Input.SetKey(KeyCode.Escape, true);
		Player.RunFrame();
		Assert.False(window.enabled || layer.enabled);
		Input.SetKey(KeyCode.Escape, false);
		Player.RunFrame();

		Input.SetKey(KeyCode.Escape, true);
		// Held for three more frames, the second press re-enables the window and its GUILayer
		// once, and they stay enabled.
		for (int held = 0; held < 3; held++) {
			Player.RunFrame();
			Assert.True(window.enabled && layer.enabled);
		}
	}
}
