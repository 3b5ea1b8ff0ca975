using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public float maxShakeAmount = 0.7f;     //tam lac camera kieu gi
	Transform camTransform;	//transform camera

	float shakeDuration;    //thoi gian lac camera
	float shakeAmount;      //bien do dao dong moi lan lac camera

	Vector3 originalPos; //ve tri mac dinh 

	void Awake() {
		camTransform = GetComponent(typeof (Transform)) as Transform;
	}

	void OnEnable() {
		originalPos = camTransform.localPosition;
	}

	void Update() {
		if(Time.timeScale == 0) {	//khi pause, camera cung duoc lac nhung khong lien tiep
			return;
		}

		if (shakeDuration > 0) {	//lien tiep trong khoang thoi gian shakeDuration
			camTransform.localPosition = originalPos + (Random.insideUnitSphere * shakeAmount);	//direct camera
			
			Vector3 temp = Vector3.zero;
			temp.z = Random.value * shakeAmount;
			camTransform.localEulerAngles = temp;	//rotate camera
			
			shakeDuration -= Time.deltaTime;
			shakeAmount -= Time.deltaTime * 2;	//lac cam dan cang mang
		} else {
			shakeDuration = 0f;	//stop lac camera
			
			camTransform.localPosition = originalPos;	//reset position
			camTransform.localEulerAngles = Vector3.zero;	//reset rotation
		}
	}

	public void Shake() {
		shakeAmount = maxShakeAmount;
		shakeDuration = 0.3f;
	}

	public void ShakeShort() {
		shakeAmount = maxShakeAmount / 2f;
		shakeDuration = 0.15f;
	}
}
