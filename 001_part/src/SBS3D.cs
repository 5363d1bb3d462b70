using UnityEngine;
using UnityStandardAssets.ImageEffects;

class SBS3D : MonoBehaviour {

	public bool focusAlways = false;
	public Vector3 stereoCamerasAnglesOffsets = Vector3.zero;
	Vector3 focusedAngles = Vector3.zero;
	bool StereoCamerasZsAreAdjusted = false;
	public bool StereoCamerasHaveGUILayer = true;

	static bool effects = true;

	Transform facesInfo;
	Transform leftP;
	Transform centerP;

	int Z_OfFocus = 0;
	bool adjustFieldsOfViews = false;
	bool adjustfarClipPlane = false;
	bool isStereoCamera = false;
	bool adjustProjectionMatrix = false;
	public GameObject target;
	GameObject rightCamera;
	GameObject leftCamera;
	GameObject rightJoystick;
	GameObject leftJoystick;
	bool AdjustCamerasTransform= true;
	float TargetFieldOfView = -1;

	bool activated = true;
	bool disableTheGUILayerOfThis = true;

	GUIText focusPointInString;
	GUIText camerasLogs;

	float focusUsingThisAngleOffset = 0;
	bool setAnglesAndXs = false;
	string focusUsingThisAngleOffsetString = "7";
	string interaxial_String = "0.02";
	static DeviceOrientation pastOrientation;
	
	public bool AdjustTouch = true;

	static bool s3d =false;

	void S3D ()
	{
	}

	static readonly int LOGPIXELSX = 88;
	static readonly int LOGPIXELSY = 90;
	Vector3 targetDPI = Vector3.one * 326;
	GUIText ScreenDotsPerInchLogger;
	
	float widthInInches;
	float heightInInches;

	public string FaceDetectionInformation(string FaceDetectionInformationAndroidString)
	{
		if (facesInfo) {
			facesInfo.GetComponent<GUIText> ().text = FaceDetectionInformationAndroidString;
		}

		return FaceDetectionInformationAndroidString;
	}

    Camera defaultCamera = new Camera();

	Camera parentCamera;
	public SBS3D parentSBS3D;

    Camera s3dcamera = new Camera();
	public float SweetSpotInInches = 17.716536f;
	public float inchesBetweenEyesOfStereoCameras = 0.2f; 
	private float inchesBetweenEyes = 2.75f; //inches
	float angleOffsetToMakeCameraAngleIntersectWithViewerAngle = 2; //a magic number
	//Point Variables
	Transform TouchedObject;
	public bool FocusAtCenter = true;
	public UnityEngine.UI.InputField BloomIntensity;
	public bool FocusByCursor = false;
	Vector2 screen = Vector2.zero;
	[HideInInspector]
	public DepthOfFieldDeprecated dof; //enable or disable Depth Of Field Camera Effect
	
	void Start () {
		Camera cam = GetComponent<Camera>();
		
		// Uses the camera's own depth, so this drops the master one step below where it started.
		cam.depth = GetComponent<Camera>().depth -1;
		
		IsS3D();
		if (!s3d) {
			S3D();
		}
		
		if (activated == false) {
			return;
		}
		
		// Only the master camera builds the eye cameras; eye copies have isStereoCamera set and
		// just aim at the target.
		if (!isStereoCamera) {//the left or right cameras themselves would never contain any code of sbs cam except his own copy
			
			widthInInches = Screen.width / GetSystemDpi().x;
			heightInInches = Screen.height / GetSystemDpi().y;
			
			if (disableTheGUILayerOfThis) {
				GetComponent<GUILayer>().enabled = false;
			}
			
			//target nessesary
			if (!target) {
				// Without an assigned target, one is placed at the far clip distance ahead, or at
				// Z_OfFocus when that is positive, so eyes and convergence always have a point.
				target = new GameObject("SBS3D Target of " + name);
				target.transform.parent = transform;
				target.transform.localPosition = Vector3.forward * GetComponent<Camera>().farClipPlane;

				if (Z_OfFocus > 0) {
					target.transform.localPosition = Vector3.forward * Z_OfFocus;
				}
				target.AddComponent<Light>();
			}
			
			// Each eye gets half the master's width; the default split puts the right eye half a
			// screen to the right of the left eye.
			float wide = GetComponent<Camera>().rect.width;
			wide = wide / 2;
			
			float xRectLeft = 0;
			float xRectRight = 0.5f;
			xRectLeft = GetComponent<Camera>().rect.x / 2;
			xRectRight = xRectLeft + 0.5f;
			
			Camera leftCam = null;
			Camera rightCam = null;
			Rect left = new Rect(xRectLeft, GetComponent<Camera>().rect.y, wide, GetComponent<Camera>().rect.height);
			Rect right = new Rect(xRectRight, GetComponent<Camera>().rect.y, wide, GetComponent<Camera>().rect.height);
			
			// With Camera2 present both halves stay inside the master's own rect instead of
			// spanning the screen.
			if (GetComponent<Camera2>()) {
				left = new Rect(GetComponent<Camera>().rect.x, GetComponent<Camera>().rect.y, GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.height);
				right = new Rect(GetComponent<Camera>().rect.x + GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.y, GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.height);
			}
			
			// Eyes sit half the interaxial distance either side of the master.
			leftCam = makeStereoCamera("left Stereo Camera", left, -inchesBetweenEyesOfStereoCameras/2, leftCamera);
			leftCamera = leftCam.gameObject;
			rightCam = makeStereoCamera("right Stereo Camera", right, inchesBetweenEyesOfStereoCameras/2, rightCamera);
			rightCamera = rightCam.gameObject;
			
			// Effects on the master are turned off because copies run on each eye; the copies take
			// their enabled state from the master, so makeStereoCamera must run first.
			if(effects)
			{
				BloomAndFlares blm = GetComponent<BloomAndFlares>();
				if (blm)//to turn off effects in the master sbs
				{
					blm.enabled = false;
				}
				
				//to turn off dof in the master sbs
				DepthOfFieldDeprecated df = GetComponent<DepthOfFieldDeprecated>();
				if (df)
				{
					df.enabled = false;
				}
				//to turn off sunshafts in the master sbs
				SunShafts ss = GetComponent<SunShafts>();
				if (ss)
				{
					ss.enabled = false;
				}
			}

			widthInInches = Screen.width / GetSystemDpi().x; 
			// Angle in degrees subtended at the sweet spot by the screen, widened by half the eye
			// spacing on each side, plus a fixed offset.
			float adjustIFOV = Mathf.Rad2Deg * (Mathf.Atan((widthInInches/2 + inchesBetweenEyesOfStereoCameras/2)/SweetSpotInInches) + Mathf.Atan((widthInInches/2 - inchesBetweenEyesOfStereoCameras/2)/SweetSpotInInches)) + angleOffsetToMakeCameraAngleIntersectWithViewerAngle;
			
			//finding the exact point the camera is looking at without viewport and focus adjustments
			RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Mathf.Tan(Mathf.Deg2Rad * (GetComponent<Camera>().fieldOfView / 2)), 0, 1));
			Vector3 hitpoint0 = Vector3.zero;
			
			// Prefers the second hit so the first surface on the ray can be skipped; falls back to
			// the first hit, then the mirrored ray, then a viewport point at the far plane.
			try{
				hitpoint0 = hits[1].point;
			}
			catch (System.Exception){
				try{
					hitpoint0 = hits[0].point;
				}
				catch (System.Exception){
					try{
						hits = Physics.RaycastAll(transform.position, transform.TransformDirection(-Mathf.Tan(Mathf.Deg2Rad * (GetComponent<Camera>().fieldOfView / 2)), 0, 1));
						hitpoint0 = hits[0].point;
					}
					catch (System.Exception)
					{
						hitpoint0 = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0.5f, GetComponent<Camera>().farClipPlane));
					}
				}
			}

			//finding the exact point the camera is looking at without any adjustments
			hits = Physics.RaycastAll(transform.position, transform.TransformDirection(0, 0, 1));
			Vector3 hitpoint1 = Vector3.zero;
			
				try{
					hitpoint1 = hits[1].point;
				}
				catch (System.Exception){
					try{
						hitpoint1 = hits[0].point;
					}
					catch (System.Exception){
						hitpoint1 = target.transform.position;
					}
				}

			// Distance the eyes would move forward so the adjusted field of view covers the same
			// width as the master's view.
			float forwardAdjusting = ((Vector3.Distance(hitpoint0, hitpoint1) * Mathf.Sin(Mathf.Deg2Rad * (GetComponent<Camera>().fieldOfView / 2))) / Mathf.Tan(Mathf.Deg2Rad * (adjustIFOV / 2))) - Vector3.Distance(hitpoint0, hitpoint1) * Mathf.Cos(Mathf.Deg2Rad * (GetComponent<Camera>().fieldOfView / 2));
			if (StereoCamerasZsAreAdjusted) {
				leftCam.transform.localPosition = new Vector3(leftCam.transform.localPosition.x, leftCam.transform.localPosition.y, -forwardAdjusting);  //the aim is to push both stereo cameras a bit forward
				rightCam.transform.localPosition = new Vector3(rightCam.transform.localPosition.x, rightCam.transform.localPosition.y, -forwardAdjusting);  //the aim is to push both stereo cameras a bit forward
			}
			
			if (adjustFieldsOfViews) {
				
				GetComponent<Camera>().fieldOfView = adjustIFOV;

			}

			// Any value of zero or more overrides the computed field of view.
			if (TargetFieldOfView > -1) {
				GetComponent<Camera>().fieldOfView = TargetFieldOfView;
			}
			
			leftCam.fieldOfView = GetComponent<Camera>().fieldOfView;
			rightCam.fieldOfView = GetComponent<Camera>().fieldOfView;
			
			if (adjustfarClipPlane) {
				leftCam.farClipPlane = leftCam.farClipPlane + forwardAdjusting;
				rightCam.farClipPlane = rightCam.farClipPlane + forwardAdjusting;
			}
			
			
			if(ScreenDotsPerInchLogger)
			{ 
				ScreenDotsPerInchLogger.text = "FOV:" + GetComponent<Camera>().fieldOfView + ":dpi:" + Screen.dpi + ":" + GetSystemDpi().x;
			}

			// After the split the master only clears depth and sees one unit, leaving the picture
			// to the eye cameras at depth plus two.
			GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
			GetComponent<Camera>().farClipPlane = 1;
			
		} else {
			focus();
		}
	}

	Camera setCullingMask(Camera c, params string[] s) {
		// An unknown name gives layer -1, and a shift by -1 is a shift by 31.
		c.cullingMask = 1 << LayerMask.NameToLayer(s [0]);
		for (int i = 1; i < s.Length; i++) {
			c.cullingMask |= 1 << LayerMask.NameToLayer(s [i]);
			//"1 << xx" means "shift the 1-bit left" xx number of positions.
			//"|"       means "bitwise update", i.e. keep the current bits, turn on/off only certain bits in the expression
		}

		return c;
	}
	
	/// <summary>
	/// Builds or reuses an eye camera, copies the master's settings and effects, and attaches an
	/// SBS3D marked as a stereo eye.
	/// </summary>
	Camera makeStereoCamera(string name, Rect viewport, float xOffset, GameObject otherCamera = null) {
		//get attribute of this base camera
		Camera srcCam = GetComponent<Camera>();

		//create the right or left camera
		if (otherCamera == null) {
			otherCamera = new GameObject(name);
			otherCamera.AddComponent<Camera>();
		}
		Camera dstCam = otherCamera.GetComponent<Camera>(); 

		//Add the GUILayer if needed
		if (StereoCamerasHaveGUILayer)
		{otherCamera.AddComponent<GUILayer>();}
		
		otherCamera.AddComponent<FlareLayer>();

		//Copy the base attributes of the created camera from this base camera
		dstCam.CopyFrom(srcCam);
		dstCam.eventMask = 0;
		// Fixed aspect of 2 regardless of the viewport shape.
		dstCam.aspect = 2;
		dstCam.depth = srcCam.depth + 2;
		dstCam.rect = viewport; //This is the viewport rendering on screen of each camera

		//adjust eyes' distance
		//first...
		float inchs = .0254f; //1 inch equals .0254 meters

		//then...
		float left = ((-(widthInInches / 2)) * inchs);
		float right = ((widthInInches / 2))	* inchs;
		float up = ((heightInInches / 2)) *	inchs;
		float down = ((-(heightInInches / 2)) *	inchs);
		// Screen edges and convergence converted from inches to metres, with the screen placed at
		// the sweet spot.
		float convergence = SweetSpotInInches * inchs;

		Camera2 camera2 = GetComponent<Camera2>();

		if (adjustProjectionMatrix && !camera2) {
			
			dstCam.projectionMatrix = PerspectiveOffCenter(left, right, down, up, convergence, dstCam.farClipPlane);
		}

		parentSBS3D = GetComponent<SBS3D>();

		if (camera2){
			dstCam.projectionMatrix = srcCam.projectionMatrix;
			dstCam.nearClipPlane = srcCam.nearClipPlane;
		}

		Transform dstTransform = otherCamera.transform; //right or left
		dstTransform.parent = transform;
		if (AdjustCamerasTransform) {
			dstTransform.localPosition = new Vector3(xOffset, 0f, 0f);
		}
		dstTransform.localRotation = Quaternion.identity;
		
		//here the other camera is set as a sbs camera too, and aligns itself toward the target
		
		SBS3D sbs3dcamera = otherCamera.AddComponent<SBS3D>();
		sbs3dcamera.isStereoCamera = true;
		sbs3dcamera.target = target;
		sbs3dcamera.camerasLogs = camerasLogs;
		sbs3dcamera.inchesBetweenEyesOfStereoCameras = inchesBetweenEyesOfStereoCameras;
		sbs3dcamera.parentSBS3D = parentSBS3D;
		
		if(effects)
		{
			
			BloomAndFlares blm = GetComponent<BloomAndFlares>();
			if (blm) {
				sbs3dcamera.BloomIntensity = BloomIntensity;
				BloomAndFlares blm2 = otherCamera.AddComponent<BloomAndFlares>();
				blm2.screenBlendMode = blm.screenBlendMode;
				blm2.lensFlareVignetteMask = blm.lensFlareVignetteMask;
				blm2.lensFlareShader = blm.lensFlareShader;
				blm2.tweakMode = blm.tweakMode;
				blm2.lensflares = blm.lensflares;
				blm2.lensflareMode = blm.lensflareMode;
				blm2.vignetteShader = blm.vignetteShader;
				blm2.separableBlurShader = blm.separableBlurShader;
				blm2.addBrightStuffOneOneShader = blm.addBrightStuffOneOneShader;
				blm2.screenBlendShader = blm.screenBlendShader;
				blm2.hollywoodFlaresShader = blm.hollywoodFlaresShader;
				blm2.brightPassFilterShader = blm.brightPassFilterShader;


				blm2.enabled = blm.enabled;

				if(BloomIntensity)
				{
					float.TryParse(BloomIntensity.text, out blm.bloomIntensity);
				}
				blm2.bloomIntensity = blm.bloomIntensity;
			}
			
			SunShafts ss = GetComponent<SunShafts>();
			if (ss) {
				SunShafts ss2 = otherCamera.AddComponent<SunShafts>();
				ss2.sunShaftsShader = ss.sunShaftsShader;
				ss2.simpleClearShader = ss.simpleClearShader;
				ss2.sunTransform = ss.sunTransform;
				
				ss2.enabled = ss.enabled;
			}
			
			
			dof = GetComponent<DepthOfFieldDeprecated>();
			if (dof) {

				DepthOfFieldDeprecated dof2 = otherCamera.AddComponent<DepthOfFieldDeprecated>();

				sbs3dcamera.dof = dof2;
				
				dof2.dofShader = dof.dofShader;
				dof2.dofBlurShader = dof.dofBlurShader;
				dof2.bokehShader = dof.bokehShader;
				dof2.bokehTexture = dof.bokehTexture;
				dof2.objectFocus = dof.objectFocus;
				dof2.smoothness = dof.smoothness;
				
				dof2.enabled = dof.enabled;
			}
			
		}
		
		return otherCamera.GetComponent<Camera>();
	}
	
	void focus() {

		if (target) {

			transform.LookAt(target.transform);
		}

		// Zeroing the roll angle keeps the eyes level while aiming; the aimed angles are kept so
		// Update can hold the parent's offset on top of them.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
		focusedAngles = transform.localEulerAngles;

		if (camerasLogs) {
			camerasLogs.text += "\n" + name + ":" + transform.localPosition + ":" + transform.rotation.eulerAngles;
		}
	}
	
	void AnglesAndInteraxialGUI () {
		if (!isStereoCamera && setAnglesAndXs) {

			focusUsingThisAngleOffsetString = GUI.TextField(new Rect(10, 10, 200, 100), focusUsingThisAngleOffsetString, 25);
			float.TryParse(focusUsingThisAngleOffsetString, out focusUsingThisAngleOffset);
			
			interaxial_String = GUI.TextField(new Rect(10, 120, 200, 100), interaxial_String, 25);
			float.TryParse(interaxial_String, out inchesBetweenEyesOfStereoCameras);

		} 
	}
	void Awake ()
	{
		pastOrientation = Input.deviceOrientation;
	}
	
	
	void IsS3D() { 
		
		Camera c = GetComponent<Camera>();
		
		bool s3d = true;
		s3d = c.stereoEnabled;

		// Only ever enables the component, never disables it.
		if (s3d){ //SBS is ON.
			this.enabled = s3d;
		}
	}
	
	void Update () {
		
		Camera c = GetComponent<Camera>();
		
		IsS3D();
		
		// Convergence follows the target each frame, so a target must exist before Update runs.
		c.stereoConvergence = Vector3.Distance(c.transform.position, target.transform.position);
		c.stereoSeparation = inchesBetweenEyesOfStereoCameras;
		
		if (pastOrientation != Input.deviceOrientation) {
			S3D();
			pastOrientation = Input.deviceOrientation;
		}
		
		if (!isStereoCamera && setAnglesAndXs) {
			if(focusUsingThisAngleOffset > 0)
			{
				rightCamera.transform.localEulerAngles = new Vector3(0, -focusUsingThisAngleOffset,0);
				leftCamera.transform.localEulerAngles = new Vector3(0, focusUsingThisAngleOffset,0);
			}
			
			if(interaxial_String.Equals(string.Empty) == false)
			{
				// float.Parse throws on text that is not empty but is not a number.
				rightCamera.transform.localPosition = new Vector3(float.Parse(interaxial_String)/2, 0 , 0);
				leftCamera.transform.localPosition = new Vector3(-float.Parse(interaxial_String)/2, 0 , 0);
			}
			
		}
		
		if (isStereoCamera == false) {

			//resize stereo rectangles if Camera2 is used; isStereoCamera == false is the main parent camera calling the left/right camera children.
			if (GetComponent<Camera2>()) {

				leftCamera.GetComponent<Camera>().rect = new Rect(GetComponent<Camera>().rect.x, GetComponent<Camera>().rect.y, GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.height);
				rightCamera.GetComponent<Camera>().rect = new Rect(GetComponent<Camera>().rect.x + GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.y, GetComponent<Camera>().rect.width / 2, GetComponent<Camera>().rect.height);
			}
			
			
			if (FocusByCursor) {
				AdjustPointer(Input.mousePosition);
			}
			
			if (FocusAtCenter) {

				if (screen == Vector2.zero) {
					screen = Camera2.GetScreenResolution();
				}
				AdjustPointer(new Vector3(screen.x / 2, screen.y / 2, 0));
				
			}
			
			// Everything below runs only on the eye cameras.
			return; //.. THE MAIN "ORIGINAL" CAMERA WHICH HOLDS THE SBS3D SCRIPT IS DONE WITH THIS LOOP AND THUS RETURNS; ALL BELOW IS ONLY FOR THE SPLIT CAMERAS AND THEIR CHILD SCRIPTS.
		}
		
		if (isStereoCamera == true) {
			
			BloomAndFlares blm = GetComponent<BloomAndFlares>();
			if (blm && BloomIntensity) {
				float.TryParse(BloomIntensity.text, out blm.bloomIntensity);
			}}
		
		if (focusAlways) {
			
			focus();
		}
		
		if (AdjustTouch == true) {
			// Mouse input is used only while there are no touches; otherwise each touch that just
			// began sets focus.
			if (Input.touchCount == 0 && Input.GetMouseButton(0) == true) { //When there's no touch input from people.
				AdjustPointer(Input.mousePosition);
			} else { //If there is touch input from people.
				for (int i = 0; i < Input.touchCount; i++) {
					if (Input.GetTouch(i).phase.Equals(TouchPhase.Began)) {
						AdjustPointer(Input.GetTouch(i).position); //Focuses cameras onto touched objects.
					}
				}
			}
		}
		
		if (isStereoCamera == true) {
			// The offset is added to the angles the last focus gave, so the eyes hold it.
			transform.localEulerAngles = focusedAngles + parentSBS3D.stereoCamerasAnglesOffsets;
		}
	}

	/// <summary>
	/// Adjusts the pointer.
	/// </summary>
	/// <param name="pos">Position.</param>
	void AdjustPointer(Vector3 pos) {

		if (focusPointInString) {
			focusPointInString.text = pos.ToString();
		}


		// Rays come from the master camera so both eyes focus on the same object.
		Ray ray = parentSBS3D.GetComponent<Camera>().ScreenPointToRay(pos);
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray,out hit)) {//RaycastHit.point vector returns "the point of intersection in world space"
			TouchedObject = hit.transform; //Transform of the current touched game object

				if (TouchedObject != null) {

				if(focusPointInString){
				focusPointInString.text += ":" + TouchedObject.name;
				}

				if (dof)
				{
				dof.objectFocus = TouchedObject;
				 try{

					// Either eye may lack a depth of field copy; the exception is printed so
					// focusing can continue.
					parentSBS3D.rightCamera.GetComponent<SBS3D>().dof.objectFocus = TouchedObject;
					parentSBS3D.leftCamera.GetComponent<SBS3D>().dof.objectFocus = TouchedObject;

				}
				 catch (System.Exception e) {print (e + string.Empty);}
					
                }
				}
		}
	}

	public Vector3 GetSystemDpi() {
		Vector3 v = new Vector3();

		//Cacheable Vector3 ;)
		if (targetDPI != Vector3.zero) {return targetDPI;}

		//iosDevice DPI.
		if (Screen.dpi > 0) { return new Vector3(Screen.dpi, 0, 0); }

		return v;
	}

	public static Vector3 GetRealSystemDpi() {
		Vector3 v = new Vector3();

		//Returns Real iDevice DPI. for cameras to set based off of.
		if (Screen.dpi > 0) { return new Vector3(Screen.dpi, 0, 0); }

		return v;
	}

	public bool IsDifferentFont()
	{
		Vector3 dpi = GetSystemDpi();
		
		// Any value other than 96 on either axis counts as different, so the Screen.dpi path
		// always does because its y is zero.
		if (dpi.x != 96 || dpi.y != 96) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Off-axis projection for a frustum through the given near-plane edges; zero width or height
	/// divides by zero.
	/// </summary>
	static Matrix4x4 PerspectiveOffCenter( float left, float right, float bottom, float top, float near, float far) {
		float x = 2.0F * near / (right - left);
		float y = 2.0F * near / (top - bottom);
		float a = (right + left) / (right - left);
		float b = (top + bottom) / (top - bottom);
		float c = -(far + near) / (far - near);
		float d = -(2.0F * far * near) / (far - near);
		float e = -1.0F;
		Matrix4x4 m = new Matrix4x4();
		m[0, 0] = x;
		m[0, 1] = 0;
		m[0, 2] = a;
		m[0, 3] = 0;
		m[1, 0] = 0;
		m[1, 1] = y;
		m[1, 2] = b;
		m[1, 3] = 0;
		m[2, 0] = 0;
		m[2, 1] = 0;
		m[2, 2] = c;
		m[2, 3] = d;
		m[3, 0] = 0;
		m[3, 1] = 0;
		m[3, 2] = e;
		m[3, 3] = 0;
		return m;
	}
}
