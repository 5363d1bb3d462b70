/*
 * Each frame, for every index-paired front and behind camera, turns this object away from the
 * front camera, picks a refraction texture by a detail level from their distance, renders the
 * behind camera into it and shows it on the first glass material.
 */
using UnityEngine;

public class Glass : MonoBehaviour {

	public Material[] glass;

	public Camera[] Front;
	public Camera[] Behind;

	public Light[] Lights;
	public Light[] RefractedLights;

	public RenderTexture[] refractions;
	float distance;
	
	public float LODAdjust = 5;
	float lod;
	
	public float rightOffset = 0.35f;
	public float leftOffset = -0.25f;

	Vector2 offset;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < Front.Length; i++)
		{
			transform.LookAt(Front[i].transform);
			transform.Rotate(0,180,0, Space.Self);
			
			distance = Vector3.Distance(Front[i].transform.position, Behind[i].transform.position);
			
			// A 1920-pixel screen, distance 10 and LODAdjust 5 give 960, which the widths 512 and
			// 1024 bracket, so the 512 texture is used.
			lod = Screen.width/distance * LODAdjust;
			
			for(int j = 0; j < refractions.Length - 1; j++)
			{
				if(lod >= refractions[j].width && lod <= refractions[j+1].width)
				{
					Behind[i].targetTexture = refractions[j];
					glass[0].mainTexture = refractions[j];
	
					offset = Vector2.zero;
					
					if(Behind[i].transform.localEulerAngles.y >=0 && Behind[i].transform.localEulerAngles.y <=90)
					{
						// A yaw of 45 with leftOffset -0.25 shifts the texture by 0.125.
						offset.x = -(Behind[i].transform.localEulerAngles.y*leftOffset/90);
					}
					if(Behind[i].transform.localEulerAngles.y >=270 && Behind[i].transform.localEulerAngles.y <=360)
					{
						offset.x = (Behind[i].transform.localEulerAngles.y-360)*rightOffset/90;
					}
					glass[0].mainTextureOffset = offset;
							
				}
			}
		}
		
		if(Input.GetKey (KeyCode.Escape)){
			Application.Quit();
		}
	}
}
