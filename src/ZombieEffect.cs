/*
 * Scrolls the renderer's main, bump and cube texture offsets every frame by elapsed time times
 * scrollSpeed, with y moving twice as fast as x.
 */
using UnityEngine;

public class ZombieEffect : MonoBehaviour {
	
	public Renderer rend;
	public float scrollSpeed = 10.5f;
	
	void Start () 
	{
		rend = GetComponent<Renderer>();
	}
	
	void Update()
	{
		// At scrollSpeed 10.5 and 2 seconds elapsed, offset is 21, giving the vector (21, 42).
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset ("_MainTex", new Vector2(offset,offset*2));
		rend.material.SetTextureOffset ("_BumpMap", new Vector2(offset,offset*2));
		rend.material.SetTextureOffset ("_Cube", new Vector2(offset,offset*2));
		
	}
}
