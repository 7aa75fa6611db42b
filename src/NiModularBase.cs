/*
 * Base component for a node graph in which components expose ports, and ports hold serialized
 * links to ports on other components. Each link names the far component and a port identifier.
 * Awake turns these into direct references to the matching link on the far side, and the pull and
 * impulse methods follow those references. OnValidate keeps each port's identifier non-zero and
 * unique within its component.
 */
using UnityEngine;
using System.Collections.Generic;

public class NiModularBase : MonoBehaviour {

	[System.Serializable]
	public class Port {
		public enum DrawArrow { none, toward, away };
		[System.NonSerialized]
		public DrawArrow drawArrow;
		[System.NonSerialized]
		public bool portHasCustomEditor;
		public bool portEditorExpanded;
		public bool baseEditorExpanded;
		/// <summary>
		/// Serialized key that links use to find this port, where zero means not yet assigned.
		/// </summary>
		public int identifier;
		[System.NonSerialized]
		public NiModularBase thisComponent;
		[System.NonSerialized]
		public string portType = "Name missing";
		[System.NonSerialized]
		public string portName = "Unnamed";
		[System.NonSerialized]
		public Color portColor = Color.white;
		[System.NonSerialized]
		public Color connectionColor = Color.white;
		public List<Connection> connections = new List<Connection>();

		[System.Serializable]
		public class Connection {
			[System.NonSerialized]
			public Port thisPort;
			public NiModularBase targetComponent;
			public int targetIdentifier;
			[System.NonSerialized]
			public Connection targetConnection;
		}

		public virtual void PushImpulse () {}
		public virtual int? PullInt () {return null;}
		public virtual float? PullFloat () {return null;}
		public virtual double? PullDouble () {return null;}
		public virtual Vector3? PullVector3 () {return null;}
		public virtual string PullString () {return null;}
		public virtual float[] PullFloatArray () {return new float[0];}
	}
	
	[HideInInspector]
	public int nextIdentifier = 1;
	public static Port connectFromPort;
	public static Port.Connection connectFromConnection;
	public static NiModularBase connectFromBase = null;

	protected virtual void Awake () {
		// The subclass's ListPorts decides which ports get wired: each port learns its owner, and
		// each of its links gets its own port and the reverse link.
		Port[] ports = ListPorts ();
		for (int i = 0; i < ports.Length; i ++) {
			ports[i].thisComponent = this;
			for (int j = 0; j < ports[i].connections.Count; j ++) {
				ports[i].connections[j].thisPort = ports[i];
				// This is null when the far component is missing or has no link back to this port,
				// and pullers skip such links. The far connection's thisPort, which pullers read,
				// is set only by the far component's own Awake.
				ports[i].connections[j].targetConnection = FindOtherConnection (ports[i], ports[i].connections[j]);
			}
		}
	}

	/// <summary>
	/// Returns the port on the far component whose identifier matches the link, or null, without
	/// checking for a link back.
	/// </summary>
	protected Port FindOtherPort (Port thisPort, Port.Connection thisConnection) {
		if (thisConnection.targetComponent != null) {
			Port[] otherComponentPorts = thisConnection.targetComponent.ListPorts ();
			for (int j = 0; j < otherComponentPorts.Length; j ++) {
				if (thisConnection.targetIdentifier == otherComponentPorts[j].identifier) {
					return otherComponentPorts[j];
				}
			}
		}
		return null;
	}

	protected Port.Connection FindOtherConnection (Port thisPort, Port.Connection thisConnection) {
		if (thisConnection.targetComponent != null) {
			Port[] otherComponentPorts = thisConnection.targetComponent.ListPorts ();
			for (int j = 0; j < otherComponentPorts.Length; j ++) {
				if (thisConnection.targetIdentifier == otherComponentPorts[j].identifier) {
					for (int k = 0; k < otherComponentPorts[j].connections.Count; k ++) {
						Port.Connection otherConnect = otherComponentPorts[j].connections[k];
						// A match must point back at this component and at this port's identifier,
						// so a one-sided link resolves to null.
						if (otherConnect.targetComponent == this && otherConnect.targetIdentifier == thisPort.identifier) {
							return otherConnect;
						}
					}
				}
			}
		}
		return null;
	}

	public virtual void DrawComponentInspector () {}
	
	public virtual Port[] ListPorts () {return new Port[0];}

	public virtual void SetPortNames () {}

	/// <summary>
	/// Unity calls OnValidate in the editor when serialized values change, so ports added in the
	/// inspector get identifiers straight away.
	/// </summary>
	protected virtual void OnValidate () {
		AssignIdentifiers ();
	}
	
	public void AssignIdentifiers () {
		Port[] ports = ListPorts ();
		for (int i = 0; i < ports.Length; i ++) {
			if (ports[i] != null) {
				List<int> portIdentifiers = new List<int> ();
				for (int j = 0; j < i; j ++) {
					if (ports [j] != null) {
						portIdentifiers.Add (ports [j].identifier);
					}
				}
				bool duplicate = false;
				// Zero marks a port that has not yet received an identifier.
				if (ports[i].identifier == 0)
					duplicate = true;
				// Only earlier ports are compared, so of two ports sharing an identifier the later
				// one is renumbered: identifiers [3, 3, 0] with nextIdentifier 4 become [3, 4, 5].
				for (int j = 0; j < portIdentifiers.Count; j ++) {
					if (ports[i].identifier == portIdentifiers[j])
						duplicate = true;
				}
				if (duplicate) {
					ports[i].identifier = nextIdentifier;
					nextIdentifier ++;
				}
			}
		}
	}
}
