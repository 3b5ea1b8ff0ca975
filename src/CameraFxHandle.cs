/*
 * Keeps an orthographic camera framing two fighters each frame. It zooms between two fixed sizes
 * by their separation, centres on their midpoint, and clamps the view to the map's edges with
 * margins. Shaking is passed to a child CameraShake. SetP must run first, because Update does
 * nothing until it sets isInitDone and the shake methods use the component it finds. ShowP1 or
 * ShowP2 frames one fighter until ResetShow.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
	//minimum camera view
	float minCamWidth = 180f;
	/// <summary>
	/// Derived in SetP from the screen aspect, for example 180 * 1080 / 1920 = 101.25 on a
	/// 1920x1080 screen.
	/// </summary>
	float minCamHeight;
	Camera mainCamera;
	CameraShake shake;
	Transform _trans;

	MapInfo mapInfo;
	Transform playerP1;
	Transform npcP2;

	bool isInitDone;
	float verticalSize, horizontalSize;

	Vector3 targetPosition;
	float targetOrthographicSize;

	bool showOnlyP1;
	bool showOnlyP2;


	public void SetP(Transform p1_, Transform p2_){

		mapInfo =  GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		_trans = transform;
		targetPosition = transform.position;
		targetOrthographicSize = 130;

		mainCamera = Camera.main;
		shake = GetComponentInChildren (typeof(CameraShake)) as CameraShake;

		minCamHeight = minCamWidth * Screen.height / Screen.width;

		playerP1 = p1_;
		npcP2 = p2_;

		showOnlyP1 = false;
		showOnlyP2 = false;
		isInitDone = true;
	}

	public void ResetShow(){
		showOnlyP1 = false;
		showOnlyP2 = false;
	}

	void Update(){
		if (isInitDone) {
			UpdateOffset ();
		}
	}

	void UpdateOffset(){
		Vector3 p1Position;
		Vector3 p2Position;

		p1Position = playerP1.position;
		p2Position = npcP2.position;

		// Collapsing both points onto one fighter makes both offsets zero, so the close zoom is
		// chosen and the midpoint is that fighter.
		if (showOnlyP1) {
			p2Position = p1Position;
		} else if (showOnlyP2) {
			p1Position = p2Position;
		}

		//calculator orthographicSize 16 / 9
		float verticalOffset = Mathf.Abs (p1Position.y - p2Position.y);
		float horizontalOffset = Mathf.Abs (p1Position.x - p2Position.x);
		// Either axis exceeding its minimum is enough to switch to the wider 175 size.
		if(verticalOffset >  minCamHeight || horizontalOffset >  minCamWidth){
			targetOrthographicSize = 175;
		}else{
			targetOrthographicSize = 130;
		}

		// orthographicSize is half the visible height, so size 130 at 16:9 shows 260 tall by about
		// 462 wide.
		float current__vertical_size = mainCamera.orthographicSize * 2f;
		float current__horizontal_size = current__vertical_size * Screen.width / Screen.height;

		Vector3 newPos = (p1Position + p2Position) / 2f;

		//check horizontal
		if (Mathf.Abs (p2Position.x - _trans.position.x) > (current__horizontal_size) / 2) {
			
			if (p1Position.x > p2Position.x) {
				newPos.x = p1Position.x - (current__horizontal_size) / 2 + 5;
			} else {
				newPos.x = p1Position.x + (current__horizontal_size) / 2 - 5;
			}
		}

		//check vertical
		if (Mathf.Abs (p2Position.y - _trans.position.y) > current__vertical_size / 2) {
			if (p1Position.y > p2Position.y) {
				newPos.y = p1Position.y - (current__vertical_size) / 2 + 20;
			} else {
				newPos.y = p1Position.y + (current__vertical_size) / 2 - 20;
			}
		}

		// Bottom is clamped before top, so if the view is taller than the map, the sky clamp wins.
		// Left and right follow the same order.
		float overflow = (newPos.y - current__vertical_size / 2) - (mapInfo.ground - 60);
		if ( overflow < 0 ) {
			newPos.y = newPos.y - overflow;
		}

		overflow = (newPos.y + current__vertical_size / 2) - (mapInfo.sky + 20);
		if (overflow > 0) {
			newPos.y = newPos.y - overflow;
		}

		overflow = (newPos.x - current__horizontal_size / 2) - (mapInfo.left - 20);
		if ( overflow < 0 ) {
			newPos.x = newPos.x - overflow;
		}

		overflow = (newPos.x + current__horizontal_size / 2) - (mapInfo.right + 20);
		if (overflow > 0) {
			newPos.x = newPos.x - overflow;
		}

		newPos.z = -30;
		targetPosition = newPos;

		// Zoom eases by a deltaTime-scaled factor, but the pan moves at most 10 units per frame
		// regardless of frame time.
		mainCamera.orthographicSize = Mathf.Lerp (mainCamera.orthographicSize, targetOrthographicSize, Time.deltaTime * 7);
		_trans.position = Vector3.MoveTowards (_trans.position, targetPosition, 10);
	}

	public void ShakeNormal(){
		shake.Shake ();
	}

	public void ShakeShort(){
		shake.ShakeShort ();
	}

	public void ShowP1(){
		showOnlyP1 = true;
		showOnlyP2 = false;
	}

	public void ShowP2(){
		showOnlyP1 = false;
		showOnlyP2 = true;
	}

}
