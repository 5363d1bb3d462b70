/*
 * Destroys its own game object when clicked, if DestroyThis is set; the required Collider is what
 * lets OnMouseDown fire.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Destroy : MonoBehaviour {
	public enum WhenType {
		OnClick,
	};
	public WhenType When = WhenType.OnClick;
	public bool DestroyThis = true;		// true - Current gameobject default

	void OnMouseDown () {
		if(DestroyThis && When == WhenType.OnClick) Destroy(gameObject);
	}

	void Update () {
	}
}
