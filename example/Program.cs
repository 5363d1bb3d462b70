// The host's part: builds one scene in code with the project's scripts on GameObjects, on the
// Android device stand-in, runs frames with a short scripted input and prints what the scripts did.
extern alias part2;
using System;
using UnityEngine;

static class Program {
	static void Main() {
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
		ball.GetComponent<Renderer>().sharedMaterial = ballMaterial;
		part2::Glass ballGlass = ball.AddComponent<part2::Glass>();

		Player.RunFrame();
		Console.WriteLine("DisplayScript: display 2 active " + Display.displays[1].active + " at " + Display.displays[1].width + "x" + Display.displays[1].height
			+ "@" + Display.displays[1].refreshRate + ", rendered at " + Display.displays[1].renderingWidth + "x" + Display.displays[1].renderingHeight
			+ "; external camera on display 2: " + external.targetColorBuffer.IsFor(Display.displays[1], true));
		Console.WriteLine("Glass (001): lod texture " + paneMaterial.mainTexture.width + " wide, offset x " + paneMaterial.mainTextureOffset.x.ToString("F3")
			+ ", pane faces " + pane.transform.forward);
		RenderTexture cube = (RenderTexture)ballMaterial.GetTexture("_Cube"), refraction = (RenderTexture)ballMaterial.GetTexture("_Refraction");
		Console.WriteLine("Glass (002): hidden cameras " + ballGlass.cam.gameObject.name + " and " + ballGlass.refractivecam.gameObject.name
			+ " (enabled " + ballGlass.cam.enabled + ", FOV " + ballGlass.cam.fieldOfView + "); _Cube " + cube.width + "x" + cube.height
			+ " faces " + string.Join(",", cube.renderedFaceMasks) + "; _Refraction faces " + string.Join(",", refraction.renderedFaceMasks)
			+ "; refractive near clip " + ballGlass.refractivecam.nearClipPlane);
		Console.WriteLine("Resize: quad moved to " + quad.transform.position + ", scale (" + quad.transform.localScale.x.ToString("F3") + ", "
			+ quad.transform.localScale.y + ", " + quad.transform.localScale.z + ")");

		Player.SendMessage(box, "OnMouseDown");
		Player.RunFrame();
		Console.WriteLine("Destroy: after a click the box is " + (box ? "still there" : "gone"));

		ballGlass.oneFacePerFrame = true;
		while (Time.frameCount < 10) Player.RunFrame();
		Console.WriteLine("Glass (002): one face per frame, frame 10 renders face mask " + string.Join(",", ((RenderTexture)ballMaterial.GetTexture("_Cube")).renderedFaceMasks));
		behind.transform.localEulerAngles = new Vector3(0, 315, 0);
		Input.SetKey(KeyCode.Escape, true);
		Player.RunFrame();
		Input.SetKey(KeyCode.Escape, false);
		Console.WriteLine("Glass (001): behind camera at yaw 315 gives offset x " + paneMaterial.mainTextureOffset.x.ToString("F3") + "; Escape asked Quit: " + Application.quitAsked);
		Camera ballCamera = ballGlass.cam;
		ballGlass.enabled = false;
		Console.WriteLine("Glass (002): disabled, its cubemap camera is " + (ballCamera ? "still there" : "gone"));
	}
}
