/*
 * Requests one banner advert as soon as the scene starts.
 */
using UnityEngine;
using MG.Utils;
using MG.Enums;

public class Example : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Singleton<MoreGamers>.Instance.banner ();
	}
}
