/*
 * On Android, plays the video at file through a MediaPlayer into a GL external texture and shows
 * it on this object's material. Start fetches the current activity and calls start. start creates
 * the GL texture, points a Unity texture at it and wraps it in a SurfaceTexture with a frame
 * listener, then gives the player a Surface over it. Update polls the listener's static
 * updateSurface flag under a lock. For each new frame it latches the image and passes its
 * transform to the shader.
 */
using UnityEngine;
using System;

public class MovieTexture: MonoBehaviour {
	private static bool updateSurface = false;
	private int mTextureID;
	public string file = "http://techslides.com/demos/sample-videos/small.mp4";
	private Android.Surface surface;
	private AndroidJavaObject activity;
	private float[] mSTMatrix = new float[16];
	private Android.SurfaceTexture mSurface;
	private Android.OnFrameAvailableListener ofal;
	private Android.MediaPlayer mMediaPlayer;
	
	static int GL_TEXTURE_EXTERNAL_OES = 0x8D65;
	
	/// <summary>
	/// Rebinds the external texture, then calls GL.InvalidateState so Unity drops its cached GL
	/// state after this direct GL call.
	/// </summary>
	private void bind(){
		Android.GLES20.glBindTexture(Android.GLES11Ext.GL_TEXTURE_EXTERNAL_OES, mTextureID);
		GL.InvalidateState ();
    }

	void Start () {
		// Does nothing in the editor or off Android; any exception from start is printed, not
		// rethrown.
		if(Application.isPlaying & Application.platform == RuntimePlatform.Android){			// Только для Android
			try {
				activity = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");		    // Запрашиваем текущую активность
				try {
					start();
				} catch (System.Exception e){print(string.Empty+e);}
			} catch (System.Exception e){print(string.Empty+e);}
		}
	}

	void start () {  
		Texture2D mp_texture = new Texture2D(1920,1080,TextureFormat.RGBA32, false);
		
		
		mTextureID = 0;
		int[] textureIDarray = new int[1];
		Android.GLES20.glGenTextures (1, textureIDarray, 0);
		mTextureID = textureIDarray [0];
		
		Android.GLES20.glBindTexture (Android.GLES11Ext.GL_TEXTURE_EXTERNAL_OES, mTextureID);
		Android.GLES20.glTexParameterf (Android.GLES11Ext.GL_TEXTURE_EXTERNAL_OES, Android.GLES20.GL_TEXTURE_MIN_FILTER, Android.GLES20.GL_NEAREST);
		Android.GLES20.glTexParameterf (Android.GLES11Ext.GL_TEXTURE_EXTERNAL_OES, Android.GLES20.GL_TEXTURE_MAG_FILTER, Android.GLES20.GL_LINEAR) ;
		
		
		// movTexture wraps the generated GL id, and UpdateExternalTexture makes mp_texture use
		// that native texture, so the material shows the video frames; both are fixed at
		// 1920x1080.
		Texture2D movTexture = Texture2D.CreateExternalTexture (1920, 1080, TextureFormat.RGBA32, false, false, (IntPtr) mTextureID);
		mp_texture.UpdateExternalTexture (movTexture.GetNativeTexturePtr ());

		gameObject.GetComponent<Renderer>().material.mainTexture = mp_texture;

		
		mSurface = new Android.SurfaceTexture (mTextureID);
		ofal = new Android.OnFrameAvailableListener();
		mSurface.setOnFrameAvailableListener(ofal);
		
		surface = new Android.Surface (mSurface);
		
		mMediaPlayer = new Android.MediaPlayer();
		mMediaPlayer.setDataSource( file);
		mMediaPlayer.setSurface(surface);
		mMediaPlayer.setScreenOnWhilePlaying(true);
		try{
			mMediaPlayer.setLooping (true);
			mMediaPlayer.prepare();
		}catch(Exception e){
			// An unprepared player cannot start, so nothing more is done.
			print("media player prepare failed: " + e);
			// mSurface is already set, so Update still runs and keeps polling.
			return;
		}
		
		lock(this)
		{
			// Cleared before start, so Update only reacts to frames signalled after this point.
			Android.OnFrameAvailableListener.updateSurface = false;
		}
		
		mMediaPlayer.start();
	}
	
	void Update () {
		if(mSurface == null)
		{
			return;
		}
		
		lock(this)
		{
			// A frame is latched and its transform read only while the listener's updateSurface is
			// true; clearing it means each signalled frame is consumed once.
			if (Android.OnFrameAvailableListener.updateSurface) {
				mSurface.updateTexImage ();
				mSurface.getTransformMatrix (mSTMatrix);
				Android.OnFrameAvailableListener.updateSurface = false;
			} 
			else {
				return;
			}

			bind();

			// Copies the 16 floats four at a time into rows: index i goes to row i/4, column i%4,
			// so mSTMatrix[6] lands in m12.
			Matrix4x4 mat = new Matrix4x4();
			mat.m00 = mSTMatrix[0];
			mat.m01 = mSTMatrix[1];
			mat.m02 = mSTMatrix[2];
			mat.m03 = mSTMatrix[3];
			
			mat.m10 = mSTMatrix[4];
			mat.m11 = mSTMatrix[5];
			mat.m12 = mSTMatrix[6];
			mat.m13 = mSTMatrix[7];

			mat.m20 = mSTMatrix[8];
			mat.m21 = mSTMatrix[9];
			mat.m22 = mSTMatrix[10];
			mat.m23 = mSTMatrix[11];

			mat.m30 = mSTMatrix[12];
			mat.m31 = mSTMatrix[13];
			mat.m32 = mSTMatrix[14];
			mat.m33 = mSTMatrix[15];
			
			gameObject.GetComponent<Renderer>().material.SetMatrix("uSTMatrix", mat);
		}
	}
}
