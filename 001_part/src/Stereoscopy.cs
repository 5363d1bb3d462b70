using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Finds the player's SurfaceView and switches it between flat and side-by-side stereo, trying each
/// device method in turn until one completes.
/// </summary>
public class Stereoscopy : MonoBehaviour
{
	#region Переменные
	public static AndroidJavaObject activity = null;	// Объект запущенной активности
	public AndroidJavaObject surfaceView = null;		// Объект поверхности рендера
	public bool Transparent = false;					// Сделать поверхность прозрачной
	private AndroidJavaObject sc = null;
	private AndroidJavaObject r3d = null;
	private AndroidJavaObject s3dv = null;				// Объект технологии Hyundai S3DV
	private AndroidJavaObject s3dvc = null;				// Объект технологии Hyundai S3DV
	private AndroidJavaObject s3dvo = null;				// Объект технологии Hyundai S3DV
	private AndroidJavaObject S3DView = null;			// Объект технологии TexasInstruments
	private AndroidJavaObject S3DViewO = null;			// Объект технологии TexasInstruments
	private bool IsS3D = false;							// Была ли вкючена технология
	private Material stereoMaterial;
	private bool blit = false;							// Использовать метод вывода в качестве текстуры unity
	public float ambientLightMultiplierForStereoscopy = 1.5f;
	#endregion

	#region Функция поиска поверхности рендера
	// Функция поиска поверхности рендера
	public AndroidJavaObject findSurfaceView(AndroidJavaObject v) {
		// Depth-first search: a view whose JNI signature contains "SurfaceView" is returned as is,
		// otherwise its children are searched in order and the first match wins.
		if(AndroidJNIHelper.GetSignature(v).Contains("SurfaceView"))
			return v;
		else
		try {
			// Views that are not groups throw here; the catch turns that branch into null so the
			// search goes on with the next sibling.
			int count = v.Call<int>("getChildCount");
			for(int n = 0; n < count; n++){
				AndroidJavaObject sv = findSurfaceView(v.Call<AndroidJavaObject>("getChildAt",n));
				if(sv != null)
					return sv;
			}
		} catch(System.Exception e){ System.GC.Collect(); }
		return null;
	}
	#endregion

	#region Запуск при старте проигрывания
	// Запуск при старте проигрывания
	IEnumerator Start(){
		if(Application.isPlaying & Application.platform == RuntimePlatform.Android){			// Только для Android
			try {
				activity = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");		    // Запрашиваем текущую активность
				// View calls must run on the UI thread, so surfaceView stays null until this
				// runnable has run, which can be after Start has finished.
				activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {					// Выполняем в потоке интерфейса
					try {
						// Рекурсивно находим SurfaceView проигрывателя (Unity v.4.3 и выше)
						AndroidJavaObject wobj = activity.Call<AndroidJavaObject>("getWindow");
						AndroidJavaObject dobj = wobj.Call<AndroidJavaObject>("getDecorView");
						// The first child of the decor view is the root that is searched.
						AndroidJavaObject v = dobj.Call<AndroidJavaObject>("getChildAt",0);
						surfaceView = findSurfaceView(v);
						// Делаем найденую поверхность прозрачной
						transparent(surfaceView);
						// Включаем ТеннологияСтерео в найденой поверхности
						stereoscopy(surfaceView);
					} catch (System.Exception e){print(string.Empty+e);}
				}));
			} catch (System.Exception e){print(string.Empty+e);}
		}
		yield return null;
	}
	#endregion
	#region Быстрый Android код:
	// Заставляем SurfaceView прозрачным
	private bool transparent(AndroidJavaObject sv){
		try {
			// The transparent pixel format plus drawing on top lets views behind the surface show
			// through; the method returns false only if a Java call throws.
			if(Transparent){
				// Режим прозрачного фона
				sv.Call<AndroidJavaObject>("getHolder").Call("setFormat", (new AndroidJavaClass ("android.graphics.PixelFormat")).GetStatic<int>("TRANSPARENT"));
				sv.Call("setZOrderOnTop", true);
			}
		} catch (System.Exception e){UnityEngine.MonoBehaviour.print(string.Empty+e);System.GC.Collect();return false;}
		return true;
	}
	#endregion

	#region Функция переключения поверхности из 3D в плоскость
	// Функция переключения поверхности из 3D в плоскость
	public bool stereoscopy(AndroidJavaObject sv, bool state=true){
		// Если уже переключена в заданый режим
		if(state == IsS3D) return true;
		try {
			AndroidJavaObject holder = sv.Call<AndroidJavaObject>("getHolder");
			// Each method below runs only while processed is false, and the first one that
			// completes sets it, so this order is the priority.
			bool processed = false;

			if(!processed) try {
				// Controllers are created once and cached, so they stay bound to the view or
				// holder they were first made with.
				if(sc == null) sc = new AndroidJavaObject("jp.co.sharp.android.stereo3dlcd.SurfaceController", new object[]{sv});
				sc.Call("setStereoView", new object[]{state});
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}
			
			
			if(!processed) try {
				AndroidJavaClass dspset = new AndroidJavaClass("com.htc.view.DisplaySetting");
				dspset.CallStatic<bool>("setStereoscopic3DFormat", holder.Call<AndroidJavaObject>("getSurface"), dspset.GetStatic<int>(state ? "STEREOSCOPIC_3D_FORMAT_SIDE_BY_SIDE" : "STEREOSCOPIC_3D_FORMAT_OFF"));
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}
			
			
			if(!processed) try {
				string real3dClass = "com.lge.real3d.Real3D";
				AndroidJavaClass jcr3d = new AndroidJavaClass(real3dClass);
				if(r3d == null) r3d = new AndroidJavaObject(real3dClass,holder);
				r3d.Call<bool>("setReal3DInfo", new object[]{new AndroidJavaObject(real3dClass + "Info", new object[]{true, jcr3d.GetStatic<int>(state ? "REAL3D_TYPE_SS" : "REAL3D_TYPE_NONE"), jcr3d.GetStatic<int>("REAL3D_ORDER_LR")})});
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}


			if(!processed) try {
				// Код MI3DTN функция ioctl (не будет вызвана на AMLOGIC)
				int MI3D_TN_CMD_OFF = 0x0010;
				int MI3D_TN_CMD_VERTICAL = 0x0020;
				int MI3D_TN_CMD_HORIZONTAL = 0x0040;
				int v = MI3D_TN_CMD_VERTICAL;
				// Portrait orientations send the horizontal command, all others the vertical one.
				if(Input.deviceOrientation==DeviceOrientation.Portrait || Input.deviceOrientation==DeviceOrientation.PortraitUpsideDown) v = MI3D_TN_CMD_HORIZONTAL;
				// BinaryWriter.Write(int) writes four little-endian bytes, e.g. 0x20 goes out as
				// 20 00 00 00; if the file cannot be opened, the S3DView setup below is skipped
				// too.
				using ( // Включение 3д в SGPT121 / sgpt112 - MI_3D_TN
				BinaryWriter objBinaryWriter = new BinaryWriter(File.Open ("/dev/mi3d_tn_ctrl", FileMode.Open))) objBinaryWriter.Write(state ? v : MI3D_TN_CMD_OFF);
				if(S3DView == null) S3DView = new AndroidJavaClass("com.ti.s3d.S3DView");
				if(S3DViewO == null) S3DViewO = new AndroidJavaObject("com.ti.s3d.S3DView", new object[]{holder});
				S3DViewO.Call("setConfig", new object[]{holder, (new AndroidJavaClass ("com.ti.s3d.S3DView$Layout")).CallStatic<System.Enum>(state ? "SIDE_BY_SIDE_LR" : "MONO"), (new AndroidJavaClass ("com.ti.s3d.S3DView$RenderMode")).CallStatic<System.Enum>(state ? "STEREO" : "MONO_LEFT")});
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}
			
			string s3dvSurfaceClass = "com.s3dv.s3dvsurface.S3DVSurface";
			// brand2D is passed as the last argument to every S3DVSurface call below.
			int brand2D = 0;
			if(!processed) try {
				if(s3dvc == null) s3dvc = new AndroidJavaClass(s3dvSurfaceClass);
				s3dvc.CallStatic<bool>("set3DMode", new object[]{holder, s3dvc.GetStatic<int>("Brand2D"), s3dvc.GetStatic<int>(state ? "Brand3DVstar" : "Brand2D"), brand2D});
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}

			// Each mode call is caught on its own, so this branch marks processed whenever the
			// object can be built, and the last call that succeeds sets the mode left in effect.
			if(!processed) try {
				int Mode2D = 0;
				int Modecheker = 4;
				int Modelinetd = 9;
				int Modeframe4line = 6;
				int Modevstar = 5;
				if(s3dvo == null) s3dvo = new AndroidJavaObject (s3dvSurfaceClass, new object[]{holder});
				try {
					s3dvo.Call("SetV3DType", new object[]{Mode2D, state ? Modecheker : Mode2D, brand2D});
				} catch (System.Exception e){print(string.Empty+e);}
				try {
					s3dvo.Call("SetV3DType", new object[]{Mode2D, state ? Modelinetd : Mode2D, brand2D});
				} catch (System.Exception e){print(string.Empty+e);}
				try {
					s3dvo.Call("SetV3DType", new object[]{Mode2D, state ? Modeframe4line : Mode2D, brand2D});
				} catch (System.Exception e){print(string.Empty+e);}
				try {
					s3dvo.Call("SetV3DType", new object[]{Mode2D, state ? Modevstar : Mode2D, brand2D});
				} catch (System.Exception e){print(string.Empty+e);}
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}

			if(!processed) try {
				AndroidJavaClass dec = new AndroidJavaClass("com.tridef3d.hardware.Display3D");
				dec.Call<AndroidJavaObject>("create", new object[]{holder}).Call("set3DMode", new object[]{dec.GetStatic<int>(state ? "LEFT_RIGHT_SQUASH" : "MODE_2D")});
				AndroidJavaClass tdc = new AndroidJavaClass("com.tridef3d.graphics.Image3D");
				AndroidJavaObject dv = new AndroidJavaObject("com.tridef3d.view.GLSurfaceView3D", new object[]{activity});
				dv.Call("force3DMode", new object[]{dec.GetStatic<int>(state ? "LEFT_RIGHT_SQUASH" : "MODE_2D")});
				sv.Call("displayChanged", new object[]{0, dv.Call<AndroidJavaObject>("getHolder").Call<AndroidJavaObject>("getSurface")});
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}


			// Last method: writes both enable files ('1' or '0' to enable-3d), then, when switching
			// on, renders the two child cameras into screen-sized textures for OnRenderImage to
			// combine; switching off gives the cameras back the screen and stops the blit. The
			// previous pair of textures is destroyed and the material reused, so toggling does not
			// pile them up. Without children named "left Stereo Camera" and "right Stereo Camera"
			// it throws and blit is left as it was.
			if(!processed) try {
				// Включение 3д в AMLOGIC
				using (BinaryWriter objBinaryWriter = new BinaryWriter(File.Open("/sys/devices/platform/mipi_masterimage.513/enable_3d_barrier", FileMode.Open))) objBinaryWriter.Write(state ? 1:0);
				using (BinaryWriter objBinaryWriter = new BinaryWriter(File.Open("/sys/class/enable3d/enable-3d", FileMode.Open))) objBinaryWriter.Write(state ? 49:48);
				RenderTexture rtl = state ? new RenderTexture(Screen.width,Screen.height,24) : null;
				RenderTexture rtr = state ? new RenderTexture(Screen.width,Screen.height,24) : null;
				transform.FindChild("left Stereo Camera").GetComponent<Camera>().targetTexture = rtl;
				transform.FindChild("right Stereo Camera").GetComponent<Camera>().targetTexture = rtr;
				if(stereoMaterial) { Destroy(stereoMaterial.GetTexture("_LeftTex")); Destroy(stereoMaterial.GetTexture("_RightTex")); }
				else stereoMaterial = new Material(Shader.Find("Stereo 3D View Methods"));
				stereoMaterial.SetTexture("_LeftTex", rtl);
				stereoMaterial.SetTexture("_RightTex", rtr);
				// Receives the screen width in pixels, e.g. 1280.0 on a 1280-wide screen.
				stereoMaterial.SetFloat("_Weave_X", Screen.width);
				blit = state;
				processed = true;
			} catch (System.Exception e){print(string.Empty+e);}

			// Runs on every switch that reaches here, even when no method applied; with the
			// default 1.5, an ambient of 0.4 becomes 0.6 and switching back divides it again.
			if(state) RenderSettings.ambientLight *= ambientLightMultiplierForStereoscopy;
			else RenderSettings.ambientLight /= ambientLightMultiplierForStereoscopy;
		} catch (System.Exception e){UnityEngine.MonoBehaviour.print(string.Empty+e);System.GC.Collect();return false;}
		// Every method's failure is caught inside, so the state is recorded even if none of them
		// succeeded.
		IsS3D = state;
		return true;
	}

	// Метод захвата и вывода рендера
	void OnRenderImage(RenderTexture src, RenderTexture dest){
		// Graphics.Blit passes src as the material's main texture alongside the two eye textures;
		// only used once the file-based method has succeeded.
		if(blit & stereoMaterial) Graphics.Blit(src, dest, stereoMaterial);
	}

	#endregion
}
