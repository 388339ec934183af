// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }
		public void AddListener(UnityAction call) { Calls.Add(call); }
		public void RemoveListener(UnityAction call) { Calls.Remove(call); }
		/// Calls the listeners in the order they were added.
		public void Invoke() { foreach (UnityAction a in Calls.ToArray()) a(); }
	}
}
