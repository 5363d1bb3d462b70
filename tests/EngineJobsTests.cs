/*
 * Checks four engine-facing scripts by building a small scene, running whole frames through Player
 * and asserting on the cameras, displays, materials and textures the scripts leave behind. The
 * extern alias reaches a second assembly, so part2::Glass is a different type from the global
 * Glass used in the first glass test. Each test starts from the state Scene resets.
 */
extern alias part2;
using System;
using UnityEngine;
using Xunit;

public class EngineJobsTests : Scene {
	/// <summary>A behaviour of the test's own that runs code in its Start, after the scripts' Starts of the same frame.</summary>
	class Probe : MonoBehaviour {
		public Action start;
		void Start() { start(); }
	}

	[Fact]
	public void DisplayScriptSendsTheExternalCameraToTheSecondDisplay() {
		// Two displays are provided so the script has a second display to activate; the next test
		// keeps the default single display.
		Display.displays = new[] { new Display(), new Display() };
		Camera main = Camera("main", Vector3.zero).GetComponent<Camera>();
		Camera ext = Camera("ext", Vector3.zero).GetComponent<Camera>();
		main.gameObject.AddComponent<DisplayScript>().extCam = ext;

		Player.RunFrame();

		Display second = Display.displays[1];
		Assert.True(main.targetColorBuffer.IsFor(Display.displays[0], true) && main.targetDepthBuffer.IsFor(Display.displays[0], false));
		Assert.True(Display.displays[0].active && second.active);
		// The second display should be activated at 1920x1080 and 60 Hz, with a rendering size of
		// 256x256.
		Assert.Equal(new[] { 1920, 1080, 60, 256, 256 }, new[] { second.width, second.height, second.refreshRate, second.renderingWidth, second.renderingHeight });
		Assert.True(ext.targetColorBuffer.IsFor(second, true) && ext.targetDepthBuffer.IsFor(second, false));
	}

	[Fact]
	public void DisplayScriptLeavesTheExternalCameraAloneWithOneDisplay() {
		Camera ext = Camera("ext", Vector3.zero).GetComponent<Camera>();
		Camera("main", Vector3.zero).AddComponent<DisplayScript>().extCam = ext;

		Player.RunFrame();

		// With only one display, the external camera must not be pointed at display 0's buffers.
		Assert.False(ext.targetColorBuffer.IsFor(Display.displays[0], true));
		Assert.True(Display.displays[0].active);
	}

	[Fact]
	public void GlassPicksTheRefractionByDistanceAndOffsetsItByYaw() {
		Screen.width = 1000;
		Camera front = Camera("front", Vector3.zero).GetComponent<Camera>();
		// The behind camera sits past the pane at z 5. The test expects the first, 256-pixel
		// refraction texture to be chosen for this distance.
		Camera behind = Camera("behind", new Vector3(0, 0, 10)).GetComponent<Camera>();
		behind.transform.localEulerAngles = new Vector3(0, 45, 0);
		RenderTexture[] refractions = { new RenderTexture(256, 256, 16), new RenderTexture(512, 512, 16), new RenderTexture(1024, 1024, 16) };
		Material material = new Material((Shader)null);
		GameObject pane = new GameObject("pane");
		pane.transform.position = new Vector3(0, 0, 5);
		Glass glass = pane.AddComponent<Glass>();
		glass.glass = new[] { material };
		glass.Front = new[] { front };
		glass.Behind = new[] { behind };
		glass.refractions = refractions;

		Player.RunFrame();

		Assert.Same(refractions[0], behind.targetTexture);
		Assert.Same(refractions[0], material.mainTexture);
		Assert.True(Vector3.Dot(pane.transform.forward, Vector3.forward) > .999f);
		Assert.Equal(.125f, material.mainTextureOffset.x, 4);

		// Turning the yaw from 45 to 315 degrees must move the texture offset to the other side,
		// to -.175.
		behind.transform.localEulerAngles = new Vector3(0, 315, 0);
		Player.RunFrame();
		Assert.Equal(-.175f, material.mainTextureOffset.x, 4);

		Assert.False(Application.quitAsked);
		// Escape held during a frame makes the scene ask to quit, and Application.quitAsked
		// records the request.
		Input.SetKey(KeyCode.Escape, true);
		Player.RunFrame();
		Assert.True(Application.quitAsked);
	}

	[Fact]
	public void Glass002RendersCubemapsWithHiddenCamerasAndCleansUp() {
		GameObject mainCamera = Camera("main", new Vector3(0, 1, -10));
		mainCamera.tag = "MainCamera";
		mainCamera.GetComponent<Camera>().fieldOfView = 40;
		GameObject ball = new GameObject("ball", typeof(MeshRenderer));
		ball.transform.position = new Vector3(0, 0, 5);
		Material shared = new Material((Shader)null);
		ball.GetComponent<Renderer>().sharedMaterial = shared;
		part2::Glass glass = ball.AddComponent<part2::Glass>();
		Texture atStart = null;
		ball.AddComponent<Probe>().start = () => atStart = shared.GetTexture("_Cube");

		Player.RunFrame();

		Assert.Equal(2, atStart.width);
		Assert.True(atStart == null);
		RenderTexture cube = (RenderTexture)shared.GetTexture("_Cube"), refraction = (RenderTexture)shared.GetTexture("_Refraction");
		Assert.True(cube.isCubemap && refraction.isCubemap);
		Assert.Equal(new[] { 1024, 1024, 1024, 1024 }, new[] { cube.width, cube.height, refraction.width, refraction.height });
		// Face masks are bit sets over the six cubemap faces, so 63 is all six faces and 16 is one
		// face.
		Assert.Equal(new[] { 63 }, cube.renderedFaceMasks);
		Assert.Equal(new[] { 63, 16 }, refraction.renderedFaceMasks);
		foreach (Camera c in new[] { glass.cam, glass.refractivecam }) {
			Assert.False(c.enabled);
			Assert.Equal(HideFlags.HideAndDontSave, c.gameObject.hideFlags);
			Assert.Equal(60, c.fieldOfView);
		}
		Assert.Equal(new[] { "CubemapCamera", "refractivecam" }, new[] { glass.cam.gameObject.name, glass.refractivecam.gameObject.name });
		// The refraction camera's near plane is expected to be negative, at -4.5.
		Assert.Equal(-4.5f, glass.refractivecam.nearClipPlane, 4);

		// In one-face-per-frame mode, each frame after the first full render of 63 renders a
		// single face. The test expects the order 4, 8, 16, 32, 1, 2, which then wraps around,
		// while the same cube texture is kept.
		glass.oneFacePerFrame = true;
		while (Time.frameCount < 10) Player.RunFrame();
		Assert.Same(cube, shared.GetTexture("_Cube"));
		Assert.Equal(new[] { 63, 4, 8, 16, 32, 1, 2, 4, 8, 16 }, cube.renderedFaceMasks);

		Camera reflectionCamera = glass.cam, refractionCamera = glass.refractivecam;
		// Disabling the component must destroy both hidden cameras and both render textures.
		// Destroyed Unity objects compare equal to null.
		glass.enabled = false;
		Assert.True(reflectionCamera.gameObject == null && refractionCamera == null);
		Assert.True(cube == null && shared.GetTexture("_Refraction") == null);
	}
}
