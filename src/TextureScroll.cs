/*
 * Scrolls the renderer's main texture vertically by an offset of elapsed game time times
 * scrollSpeed, so the scrolling follows time scale.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour 
{
    public Renderer rend;
    public float scrollSpeed = 0.5f;
 
    void Start() 
    {
        rend = GetComponent<Renderer>();
    }
 
    void Update() 
    {
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset ("_MainTex", new Vector2(0, offset));
    }
}
