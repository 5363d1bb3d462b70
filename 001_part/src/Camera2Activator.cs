using UnityEngine;

/// <summary>
/// Toggles the Camera2 component and every collected GUILayer together once per press of the key,
/// however long it is held.
/// </summary>
public class Camera2Activator : MonoBehaviour {
	Camera2 c;
	public KeyCode toggle = KeyCode.Escape;
	System.Collections.Generic.List<GUILayer> g = new System.Collections.Generic.List<GUILayer>();

	void Start () {
		foreach (GUILayer guiLayer in GetComponentsInChildren<GUILayer>()) {
			g.Add(guiLayer);
		}
		c = GetComponent<Camera2>();
	}

	void Update () {
		// With only one layer found at Start, it keeps rescanning children so layers added later,
		// such as stereo eye cameras, join the toggle list.
		if (g.Count == 1) {
			foreach (GUILayer guiLayer in GetComponentsInChildren<GUILayer>()) {
				if (g.Contains(guiLayer) == false) {
					g.Add(guiLayer);
				}
			}

		}

		if (Input.GetKeyDown (toggle)) {
			c.enabled = !c.enabled;
			foreach (GUILayer guiLayer in g) {
				guiLayer.enabled = !guiLayer.enabled;
			}
		}
	}
}
