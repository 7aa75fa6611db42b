// Replaces the OSC.NET library: a received OSC message, its address and its values.
using System.Collections;

namespace OSC.NET {

	public class OSCMessage {
		public string Address;
		public ArrayList Values = new ArrayList ();

		public OSCMessage (string address) {
			Address = address;
		}
	}
}
