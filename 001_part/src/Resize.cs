/*
 * Places and scales this object relative to cam's orthographic view, treating its starting
 * position as a point in a 30 by 20 layout centred on zero.
 */
using UnityEngine;

public class Resize : MonoBehaviour {
	public Camera cam;

	// Use this for initialization
	void Start () {
		float height = 2.0f * cam.orthographicSize;
		float width = height * cam.aspect;
		
		Vector3 position = gameObject.transform.position;
		Vector3 scale = new Vector3 ();
		Vector3 size = new Vector3 ();
		float xratio =  15;
		float yratio =  10;
		// Maps x from -15..15 to 0..1, then to an offset across the view: with width 16, x 15
		// gives 1 and size.x 8, and x 0 gives 0.
		scale.x = (position.x + xratio)/(2*xratio);
		scale.y = (position.y + yratio)/(2*yratio);
		size.x = width*scale.x - (width/2);
		size.y = height*scale.y - (height/2);
		size.z = position.z;
		
		Bounds bound = ((MeshRenderer)gameObject.GetComponent("MeshRenderer")).bounds;
		float oldScaleX = (bound.max[0] - bound.min[0]);
		float oldScaleY = (bound.max[1] - bound.min[1]);
		
		float  scaleifwidths = oldScaleX / 30.0f;
		float  scaleifheights = oldScaleY / 20.0f;
		float  newscalewidth = scaleifwidths * width;
		float  newscaleheight = scaleifheights * height;
		
		// The bounds size cancels out, leaving width/30 and height/20.
		float  xcorrection = newscalewidth / oldScaleX;
		float  ycorrection = newscaleheight / oldScaleY;

		Vector3 forward = new Vector3(size.x+cam.transform.position.x, size.y+cam.transform.position.y, size.z);
		
		transform.position = forward;
		
		transform.localScale = new Vector3(transform.localScale.x * xcorrection,             0,             transform.localScale.z * ycorrection);
	}
}
