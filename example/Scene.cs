// The engine's part, for the example and the tests: a scene built as a saved scene holds it, and
// the engine's messages sent to it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Scene {
	private List<GameObject> objects = new List<GameObject> ();
	private List<NiModularBase> modules = new List<NiModularBase> ();

	/// <summary>
	/// Adds a component to the named object, made when the scene has none of that name, with its
	/// fields set as saved. The editor validates it then, giving its ports their identifiers.
	/// </summary>
	public T Add<T> (string objectName, Action<T> set = null) where T : Component, new () {
		GameObject gameObject = objects.Find (o => o.name == objectName);
		if (gameObject == null) {
			gameObject = new GameObject (objectName);
			objects.Add (gameObject);
		}
		T component = gameObject.AddComponent<T> ();
		if (set != null)
			set (component);
		if (component is NiModularBase)
			modules.Add (component as NiModularBase);
		gameObject.SendMessage ("OnValidate");
		return component;
	}

	/// <summary>
	/// Records a link on the first port and, unless it is one-sided, on the second.
	/// </summary>
	public void Link (NiModularBase.Port from, NiModularBase.Port to, bool bothEnds = true) {
		from.connections.Add (new NiModularBase.Port.Connection {targetComponent = Owner (to), targetIdentifier = to.identifier});
		if (bothEnds)
			to.connections.Add (new NiModularBase.Port.Connection {targetComponent = Owner (from), targetIdentifier = from.identifier});
	}

	private NiModularBase Owner (NiModularBase.Port port) {
		return modules.Find (m => Array.IndexOf (m.ListPorts (), port) >= 0);
	}

	/// <summary>
	/// Loads the scene: validation, then Awake and Start on every object, with time at zero.
	/// </summary>
	public void Load () {
		Time.timeSinceLevelLoad = 0f;
		Time.deltaTime = 0f;
		Send ("OnValidate");
		Send ("Awake");
		Send ("Start");
	}

	/// <summary>
	/// Steps one frame: time advances, then every object gets Update.
	/// </summary>
	public void Frame (float deltaTime) {
		Time.deltaTime = deltaTime;
		Time.timeSinceLevelLoad += deltaTime;
		Send ("Update");
	}

	public void Send (string message, object value = null) {
		foreach (GameObject gameObject in objects)
			gameObject.SendMessage (message, value);
	}
}
