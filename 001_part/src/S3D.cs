/*
 * Switches stereo 3D through SDecKit's static setTnMode: the vertical code when the app gains
 * focus, the off code when it loses focus or the component is disabled; failures are ignored.
 */
using UnityEngine;

public class S3D : MonoBehaviour {
	static short MI3D_TN_CMD_OFF = 0x0010;
	static short MI3D_TN_CMD_VERTICAL = 0x0020;

	public void Stereo3D(bool state){
		short v = MI3D_TN_CMD_VERTICAL;
		if(!state) v = MI3D_TN_CMD_OFF;
		try {
			// Включение 3д в SGPT121
			using (AndroidJavaClass dec = new AndroidJavaClass("org.sdeck.SDecKit")) dec.CallStatic("setTnMode", v);
		} catch (System.Exception e){ }
	}

	void OnDisable(){
		Stereo3D(false);
	}
	void OnApplicationFocus(bool state){
		Stereo3D(state);
	}
}
