using UnityEngine;

public class DisplayScript : MonoBehaviour {


	public Camera extCam;
	void Start () {
		// Set the Camera to Display1 by setting the target buffers 
		GetComponent<Camera>().SetTargetBuffers(Display.main.colorBuffer, Display.main.depthBuffer);
		
		// log how many displays are connected
		Debug.Log("displays connected: " + Display.displays.Length);
		
		// activate the displays (the first one is already activated)
		Display.displays[0].Activate();
		// With one display the external camera keeps its default target; otherwise the second
		// display runs at 1920x1080, 60 Hz, rendered at 256x256 and scaled up.
		if (Display.displays.Length < 2) return;
		Display.displays[1].Activate(1920,1080,60);
		Display.displays[1].SetRenderingResolution(256,256);

		
		// set Camera Display2 to render to the offscreen renderbuffers of Display2
		extCam.SetTargetBuffers(Display.displays[1].colorBuffer, Display.displays[1].depthBuffer);
	}
}
