/*
 * Checks two small scripts. Resize maps an object's layout position onto an orthographic camera's
 * visible area and scales it to match. Destroy removes a clicked object when the frame ends,
 * unless its DestroyThis flag is off.
 */
using UnityEngine;
using Xunit;

public class SmallScriptsTests : Scene {
	[Fact]
	public void ResizeMapsTheLayoutOntoTheOrthographicView() {
		Camera cam = Camera("cam", new Vector3(0, 0, -10)).GetComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.aspect = 1.6f;
		GameObject corner = new GameObject("corner", typeof(MeshRenderer));
		corner.transform.position = new Vector3(15, 10, 3);
		corner.AddComponent<Resize>().cam = cam;
		GameObject centre = new GameObject("centre", typeof(MeshRenderer));
		centre.transform.position = new Vector3(0, 0, 3);
		centre.AddComponent<Resize>().cam = cam;

		Player.RunFrame();

		// The view's half-width is 5 × 1.6 = 8 and its half-height is 5, so the corner at (15, 10)
		// lands on (8, 5). The z position stays at 3.
		Assert.Equal(new Vector3(8, 5, 3), corner.transform.position);
		Assert.Equal(new Vector3(16 / 30f, 0, .5f), corner.transform.localScale);
		Assert.Equal(new Vector3(0, 0, 3), centre.transform.position);
	}

	[Fact]
	public void DestroyRemovesTheClickedObjectAtTheEndOfTheFrame() {
		GameObject box = new GameObject("box");
		box.AddComponent<Destroy>();
		GameObject kept = new GameObject("kept");
		kept.AddComponent<Destroy>().DestroyThis = false;
		// Destroy must bring a Collider with it, because clicks reach an object only through a
		// collider.
		Assert.NotNull(box.GetComponent<Collider>());

		Player.SendMessage(box, "OnMouseDown");
		Player.SendMessage(kept, "OnMouseDown");
		// The object is still alive right after the click, because the destroy only takes effect
		// at the end of the frame.
		Assert.True(box);
		Player.RunFrame();

		Assert.True(box == null);
		Assert.True(kept);
	}
}
