// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): behaviours
// with exactly the fields that SBS3D copies from the master camera to the eyes. They draw nothing.
namespace UnityStandardAssets.ImageEffects {
	using UnityEngine;

	public class BloomAndFlares : MonoBehaviour {
		public int screenBlendMode, tweakMode, lensflareMode;
		public bool lensflares;
		public float bloomIntensity = 1;
		public Texture2D lensFlareVignetteMask;
		public Shader lensFlareShader, vignetteShader, separableBlurShader, addBrightStuffOneOneShader, screenBlendShader, hollywoodFlaresShader, brightPassFilterShader;
	}

	public class SunShafts : MonoBehaviour {
		public Shader sunShaftsShader, simpleClearShader;
		public Transform sunTransform;
	}

	public class DepthOfFieldDeprecated : MonoBehaviour {
		public Shader dofShader, dofBlurShader, bokehShader;
		public Texture2D bokehTexture;
		public Transform objectFocus;
		public float smoothness = .5f;
	}
}
