/*
 * Moves the object each frame along moveDirection at speed, scaled by frame time.
 */
using UnityEngine;

public class AutoMoveFX : MonoBehaviour {
	public Vector3 moveDirection;
	public float speed;
	Transform m_trans;

	void Start () {
		m_trans = transform;
	}
	
	void Update () {
		Vector3 moveStep = moveDirection * speed * Time.deltaTime;
		m_trans.position += moveStep;
	}
}
