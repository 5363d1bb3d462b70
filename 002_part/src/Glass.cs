/// <summary>
/// Keeps two cubemap render textures on the first shared material of this object's renderer. One is
/// a reflection cubemap from a hidden camera placed at the renderer's bounds centre. The other is a
/// refraction cubemap from a second hidden camera with its own clip range. Start does one full
/// render with 2×2 textures and then fixes the real size. Update renders again every frame, either
/// all six faces or one face picked from the frame count. OnDisable destroys the hidden cameras and
/// textures.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode()]
public class Glass : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The texture size is 2 raised to this power, from 1 at 0 up to 1024 at 10.
    /// </summary>
    [UnityEngine.RangeAttribute(0f, 10f)]
    public int cubemapSizePower = 10;

    int cubemapSizeBase = 2;

    int cubemapSize = 2;

    public bool oneFacePerFrame;

    public UnityEngine.Camera cam;

    UnityEngine.RenderTexture rtex;

    public string cubemap = "_Cube";

    public string Refraction = "_Refraction";

    public int farClipPlane = 100;

    public int FOV = 60;

    public UnityEngine.Shader glass;

    public float nearClipPlane = 0.03f;

    public int faceMask2;

    public UnityEngine.Camera refractivecam;

    UnityEngine.RenderTexture rrtex;

    public float refractivecamfarClipPlane = 1.03f;

    public float refractivecamnearClipPlane = 0.700f;

    UnityEngine.GameObject cubemapCameraObject;

    UnityEngine.GameObject refractiveCameraObject;
    /// <summary>
    /// Runs before the first Update and creates nothing itself; the call to UpdateCubemap builds
    /// the cameras and textures.
    /// </summary>
    public virtual void  Start ()
    {
        // Clearing these references makes the null checks in UpdateCubemap pass, so it creates
        // fresh hidden camera objects.
        refractivecam = null;
        cubemapCameraObject = null;
        cam = null;
        refractiveCameraObject = null;
        UpdateCubemap(63);
        // Set only after the first render, so the first pair of textures is 2×2 and every later
        // pair is cubemapSizeBase to the power cubemapSizePower (1024×1024 at the default 10).
        cubemapSize = (int)UnityEngine.Mathf.Pow(cubemapSizeBase, cubemapSizePower);
    }

    public virtual void  Update ()
    {
        if (oneFacePerFrame)
        {
            // The face index cycles from 0 to 5, so frame 13 gives face 1 and mask 2; a mask of 63
            // sets all six face bits.
            var faceToRender = UnityEngine.Time.frameCount % 6;
            var faceMask = 1 << faceToRender;
            UpdateCubemap(faceMask);
        } else {
            UpdateCubemap(63);
        }
    }

    public virtual void  UpdateCubemap ( int faceMask  )
    {
        // The textures are made again only when the size changes, so the faces that a
        // one-face-per-frame call leaves out keep what earlier calls rendered.
        if (!rtex || rtex.width != cubemapSize) {
            // Both textures are dropped together so the refraction texture is rebuilt at the same
            // size as the reflection one.
            UnityEngine.Object.DestroyImmediate(rtex);
            UnityEngine.Object.DestroyImmediate(rrtex);
        }
        
        if (!cubemapCameraObject) {
            cubemapCameraObject = new UnityEngine.GameObject("CubemapCamera", typeof(UnityEngine.Camera));
            cubemapCameraObject.hideFlags = (UnityEngine.HideFlags.HideAndDontSave);
            cubemapCameraObject.transform.position = transform.position;
            cubemapCameraObject.transform.rotation = UnityEngine.Quaternion.identity;
            cubemapCameraObject.AddComponent<UnityEngine.FlareLayer>();
            cam = (UnityEngine.Camera) cubemapCameraObject.GetComponent("Camera");
            cam.CopyFrom(UnityEngine.Camera.main);
            cam.depth = (-110);
            cubemapCameraObject.tag = "Untagged";
            cam.fieldOfView = FOV;
            cam.enabled = false;
        }
        
        // render reflection
        if (!rtex) {
            rtex = new UnityEngine.RenderTexture(cubemapSize, cubemapSize, 16);
            rtex.isCubemap = true;
            rtex.hideFlags = (UnityEngine.HideFlags.HideAndDontSave);
        }
        // The texture goes on the shared material, so every renderer using that material sees it.
        GetComponent<UnityEngine.Renderer>().sharedMaterials[0].SetTexture(cubemap, rtex);
        if (cam) {
            cam.farClipPlane = farClipPlane;
            // The camera is moved to the bounds centre on each call, so it follows the object.
            cam.transform.position = GetComponent<UnityEngine.Renderer>().bounds.center;
            cam.RenderToCubemap(rtex, faceMask);
            // The near plane is set after rendering, so it only applies from the next call; the
            // first render keeps the value copied from the main camera.
            cam.nearClipPlane = nearClipPlane;
        }
        
        // RENDER CHILD FOR REFRACTIVE
        if (!refractiveCameraObject) {
            refractiveCameraObject = new UnityEngine.GameObject("refractivecam", typeof(UnityEngine.Camera));
            refractiveCameraObject.hideFlags = (UnityEngine.HideFlags.HideAndDontSave);
            refractiveCameraObject.transform.position = transform.position;
            refractiveCameraObject.transform.rotation = UnityEngine.Quaternion.identity;
            refractivecam = (UnityEngine.Camera) refractiveCameraObject.GetComponent("Camera");
            refractivecam.CopyFrom(UnityEngine.Camera.main);
            refractiveCameraObject.AddComponent<UnityEngine.FlareLayer>();
            refractiveCameraObject.tag = "Untagged";
            refractivecam.depth = (-10);
            
            refractivecam.fieldOfView = FOV;  
            refractivecam.enabled = false;
            refractivecam.transform.position = transform.position;
        }
        if (!rrtex) {
            rrtex = new UnityEngine.RenderTexture(cubemapSize, cubemapSize, 16);
            rrtex.isCubemap = true;
            rrtex.hideFlags = (UnityEngine.HideFlags.HideAndDontSave);
        }
        GetComponent<UnityEngine.Renderer>().sharedMaterials[0].SetTexture(Refraction, rrtex);
        if (refractivecam) {
            refractivecam.transform.position = GetComponent<UnityEngine.Renderer>().bounds.center;
            refractivecam.farClipPlane = refractivecamfarClipPlane;
            // The near plane comes from the bounds: with centre z at -2 and extent z at 0.5 it is
            // 2.5. The result also overwrites the inspector field.
            refractivecam.nearClipPlane = refractivecamnearClipPlane = -GetComponent<UnityEngine.Renderer>().bounds.center.z + GetComponent<UnityEngine.Renderer>().bounds.extents.z;
            refractivecam.RenderToCubemap(rrtex, 63);
            // Mask 16 is the positive Z face, so the reflection camera renders over that face
            // after the refraction camera has filled all six.
            cam.RenderToCubemap(rrtex, 16);
        }
        
        
    }

    public virtual void  OnDisable ()
    {
        // Any exception from these destroys is caught and ignored.
        try {
            UnityEngine.Object.DestroyImmediate(cubemapCameraObject);
            UnityEngine.Object.DestroyImmediate(refractiveCameraObject);
            UnityEngine.Object.DestroyImmediate(rtex);
            UnityEngine.Object.DestroyImmediate(rrtex);
        } catch (System.Exception) {
        }
    }
}
