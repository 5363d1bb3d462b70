// The host's part: builds one scene in code with the project's scripts on GameObjects, on the
// Android device stand-in, runs frames with a short scripted input and prints what the scripts did.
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

		Player.RunFrame();
		Console.WriteLine("Resize: quad moved to " + quad.transform.position + ", scale " + quad.transform.localScale);

		Player.SendMessage(box, "OnMouseDown");
		Player.RunFrame();
		Console.WriteLine("Destroy: after a click the box is " + (box ? "still there" : "gone"));
	}
}
