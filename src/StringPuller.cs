/*
 * Input port that joins the strings of all resolved links in connection order. It falls back to
 * defaultString only when no link is resolved.
 */
using UnityEngine;

[System.Serializable]
public class StringPuller : NiModularBase.Port {

	public string defaultString;

	public string GetString () {
		bool anyFound = false;
		string result = string.Empty;
		for (int i = 0; i < connections.Count; i ++) {
			if (connections[i].targetConnection != null) {
				NiModularBase.Port blenderPort = connections[i].targetConnection.thisPort;
				// A null pull appends nothing but still counts as found, so links that all return
				// null give an empty string instead of the default.
				result += blenderPort.PullString();
				anyFound = true;
			}
		}
		if (anyFound)
			return result;
		return defaultString;
	}
}
