using UnityEngine;

public class NeonWall : MonoBehaviour
{
    Renderer rend;
    float _offset;

    public float scrollSpeed = 0.5f;

	// Use this for initialization
	void Start()
    {
	    rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update()
    {
        // Based on Time.time, so the scroll keeps a constant speed regardless of frame rate; y
        // scrolls at half the x speed.
        _offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset( "_MainTex", new Vector2( _offset, _offset * 0.5f ) );
    }
}
