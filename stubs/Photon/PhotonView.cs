// Stand-in for the Photon PUN classic client (PhotonView, Photon.MonoBehaviour, PhotonTargets, PhotonMessageInfo,
// PhotonStream, PhotonTransformView, PhotonRigidbodyView, Extensions) over the in-process stand-in of the Photon
// game server (PhotonServer): the network identity of an object, and RPCs run on the scripts beside it.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	/// Base of networked scripts: gives them the PhotonView of their GameObject.
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField] int viewIdField;
	/// Actor number of the owner; 0 for a scene object (owned by the master client).
	public int ownerId;
	public object[] instantiationData { get; set; }
	bool didAwake;

	/// The ID of this view on every client; Find(viewID) gives it back while its object lives.
	public int viewID
	{
		get { return viewIdField; }
		set
		{
			PhotonView known;
			if (didAwake && PhotonNetwork.views.TryGetValue(viewIdField, out known) && ReferenceEquals(known, this)) PhotonNetwork.views.Remove(viewIdField);
			viewIdField = value;
			if (didAwake && value != 0) PhotonNetwork.views[value] = this;
		}
	}

	public bool isSceneView { get { return ownerId == 0; } }
	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); } }

	void Awake()
	{
		didAwake = true;
		viewID = viewIdField;
	}

	void Start()
	{
		// A view placed in the scene without an ID gets one from the scene's range, as the editor would give it.
		if (viewIdField == 0) viewID = PhotonNetwork.AllocateViewID(0, null);
	}

	void OnDestroy()
	{
		PhotonView known;
		if (PhotonNetwork.views.TryGetValue(viewIdField, out known) && ReferenceEquals(known, this)) PhotonNetwork.views.Remove(viewIdField);
	}

	internal void Setup(int id, int owner, object[] data)
	{
		ownerId = owner;
		instantiationData = data;
		viewID = id;
	}

	/// Calls the [RPC] method on the scripts of this GameObject on the clients the target names (on this client
	/// when the target includes it).
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		return PhotonNetwork.views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public override string ToString()
	{
		return string.Format("View ({0}) on {1} {2}", viewID, gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty);
	}
}

/// Who sent a message, when, and to which view.
public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

/// What OnPhotonSerializeView would write or read; in-process nothing is serialized.
public class PhotonStream { }

/// Synchronise a transform / a rigidbody over the view beside them; src only removes them from solo cars, and
/// in-process there is nothing to send.
public class PhotonTransformView : UnityEngine.MonoBehaviour { }
public class PhotonRigidbodyView : UnityEngine.MonoBehaviour { }

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
