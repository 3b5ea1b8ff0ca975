/*
 * Scrolls the sprite material's main texture horizontally, with the offset growing by scrollSpeed
 * per second.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour {
	
	private SpriteRenderer rend;
	public float scrollSpeed = 0.5f;
	
	void Start(){
		rend = GetComponent<SpriteRenderer>();
	}
	
	void Update() {
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
	}
}
