/*
 * Checks that SBS3D turns one master camera into a left and a right eye camera for side-by-side
 * stereo. The master keeps only a depth clear with a near far plane. Its image effects are copied
 * to the eyes and turned off on the master. The tests also cover toe-in toward a far target,
 * viewport halves inside a Camera2 rect, depth-of-field focus by centre ray or touch, and bloom
 * driven by an input field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SBS3DTests : Scene {
	/// <summary>
	/// The SunShafts component is added disabled, so the tests can check that each eye copies the
	/// enabled state rather than simply enabling every effect.
	/// </summary>
	static GameObject Rig(bool withCamera2 = false) {
		GameObject master = Camera("stereo rig", Vector3.zero);
		master.AddComponent<GUILayer>();
		if (withCamera2) master.AddComponent<Camera2>();
		master.AddComponent<BloomAndFlares>();
		master.AddComponent<DepthOfFieldDeprecated>();
		master.AddComponent<SunShafts>().enabled = false;
		master.AddComponent<SBS3D>();
		return master;
	}

	static GameObject Box(Vector3 at) {
		GameObject box = new GameObject("box at " + at, typeof(BoxCollider));
		box.transform.position = at;
		return box;
	}

	[Fact]
	public void TheMasterSplitsIntoTwoEyeCamerasAimedAtTheTarget() {
		GameObject master = Rig();
		Player.RunFrames(2);

		Camera cam = master.GetComponent<Camera>();
		Assert.Equal(CameraClearFlags.Depth, cam.clearFlags);
		Assert.Equal(1, cam.farClipPlane);
		Assert.False(master.GetComponent<BloomAndFlares>().enabled || master.GetComponent<DepthOfFieldDeprecated>().enabled || master.GetComponent<SunShafts>().enabled);
		Transform target = master.GetComponent<SBS3D>().target.transform;
		Assert.NotNull(target.GetComponent<Light>());
		Assert.Equal(new Vector3(0, 0, 1000), target.position);

		foreach (var eye in new[] { ("left Stereo Camera", -.1f, new Rect(0, 0, .5f, 1)), ("right Stereo Camera", .1f, new Rect(.5f, 0, .5f, 1)) }) {
			Transform t = master.transform.FindChild(eye.Item1);
			Camera c = t.GetComponent<Camera>();
			Assert.Equal(eye.Item2, t.localPosition.x, 5);
			Assert.Equal(eye.Item3, c.rect);
			Assert.Equal(2, c.aspect);
			Assert.NotNull(t.GetComponent<SBS3D>());
			Assert.NotNull(t.GetComponent<GUILayer>());
			Assert.NotNull(t.GetComponent<FlareLayer>());
			Assert.True(t.GetComponent<BloomAndFlares>().enabled && t.GetComponent<DepthOfFieldDeprecated>().enabled);
			Assert.False(t.GetComponent<SunShafts>().enabled);
			// Each eye must look at the target at z 1000, which toes it inward. The left eye at x
			// -.1 turns toward +x, so forward.x times the offset is negative.
			Assert.True(Vector3.Dot(t.forward, (target.position - t.position).normalized) > .99999f);
			Assert.True(t.forward.x * eye.Item2 < 0);
		}

		master.GetComponent<SBS3D>().stereoCamerasAnglesOffsets = new Vector3(0, 5, 0);
		Player.RunFrames(3);
		// The left eye's yaw of 5.0057 is the 5-degree offset plus its toe-in of about
		// atan(.1/1000), which is .0057 degrees.
		Assert.Equal(5.0057f, master.transform.FindChild("left Stereo Camera").localEulerAngles.y, 3);
	}

	[Fact]
	public void WithCamera2TheHalvesStayInsideItsRect() {
		GameObject master = Rig(true);
		master.GetComponent<Camera>().rect = new Rect(.2f, .1f, .6f, .8f);
		Player.RunFrame();

		// The .6-wide rect is split into two .3-wide halves. The left half starts at x .2 and the
		// right half at .2 + .3 = .5, and both keep y .1 and height .8.
		Assert.Equal(new Rect(.2f, .1f, .3f, .8f), master.transform.FindChild("left Stereo Camera").GetComponent<Camera>().rect);
		Assert.Equal(new Rect(.5f, .1f, .3f, .8f), master.transform.FindChild("right Stereo Camera").GetComponent<Camera>().rect);
	}

	[Fact]
	public void DepthOfFieldFocusesTheBoxAheadThenTheTouchedBox() {
		GameObject master = Rig();
		Transform ahead = Box(new Vector3(0, 0, 10)).transform, aside = Box(new Vector3(3, 0, 10)).transform;
		Player.RunFrames(2);

		Transform left = master.transform.FindChild("left Stereo Camera"), right = master.transform.FindChild("right Stereo Camera");
		Assert.Same(ahead, master.GetComponent<DepthOfFieldDeprecated>().objectFocus);
		Assert.Same(ahead, left.GetComponent<DepthOfFieldDeprecated>().objectFocus);
		Assert.Same(ahead, right.GetComponent<DepthOfFieldDeprecated>().objectFocus);

		master.GetComponent<SBS3D>().FocusAtCenter = false;
		// Once centre focus is off, a touch on the right half of the 1280x800 screen is expected
		// to pick the box at x 3 as the focus of both eyes.
		Input.SetTouches(new Touch(0, new Vector2(848, 400), TouchPhase.Began));
		Player.RunFrame();
		Assert.Same(aside, left.GetComponent<DepthOfFieldDeprecated>().objectFocus);
		Assert.Same(aside, right.GetComponent<DepthOfFieldDeprecated>().objectFocus);
	}

	[Fact]
	public void EyeBloomFollowsTheInputField() {
		InputField field = new GameObject("bloom field").AddComponent<InputField>();
		field.text = "2.5";
		GameObject master = Rig();
		master.GetComponent<SBS3D>().BloomIntensity = field;
		Player.RunFrames(2);
		BloomAndFlares eye = master.transform.FindChild("right Stereo Camera").GetComponent<BloomAndFlares>();
		Assert.Equal(2.5f, eye.bloomIntensity);

		// Text that cannot be parsed as a number must set the eye's bloom intensity to 0.
		field.text = "abc";
		Player.RunFrame();
		Assert.Equal(0, eye.bloomIntensity);
	}
}
