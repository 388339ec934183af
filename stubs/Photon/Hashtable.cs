// Stand-in for the Photon PUN classic client library and the Photon game server it talks to: the Hashtable of
// ExitGames.Client.Photon that carries custom properties and RPC arguments (a missing key reads as null).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object value; TryGetValue(key, out value); return value; }
			set { base[key] = value; }
		}
	}
}
