using UnityEngine;

public class Parallax : MonoBehaviour {

	private SpriteRenderer renderer;
	public float speed = 0.5f;
	private Vector2 offset = new Vector2(0f, 0f);
	// Use this for initialization
	void Start () {
		renderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		offset.x = Time.time * speed;
		renderer.material.mainTextureOffset = offset;
	}
}
