using System;
using AndroidStandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene on a fresh device: Screen 1280x800 at 160 dpi, Android.</summary>
public abstract class Scene : IDisposable {
	protected Scene() { Player.Reset(); Device.Reset(); }
	public void Dispose() { Player.Reset(); }

	protected static GameObject Camera(string name, Vector3 position) {
		GameObject g = new GameObject(name, typeof(Camera));
		g.transform.position = position;
		return g;
	}
}
