/*
 * Shakes this object's transform once, two seconds after Start. Shake records the rest pose and
 * the starting intensity, and Update jitters position and rotation around that pose, lowering
 * intensity by the decay each frame. When intensity reaches zero or _maxTimer runs out, the pose
 * is restored and the component removes itself.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	public bool _shakeActivated;
	public float shake_decay = 0.002f;
	public float shake_intensity = 0.6f;
	public float _maxTimer = 3;
	
	private Vector3 originPosition;
	private Quaternion originRotation;
	
	public float currentShake_decay;
	public float currentShake_intensity;
	
	void Start () {
		
		Invoke ("Shake",2);
	}
	
	void Update () {
	
		if (!_shakeActivated) {
			return;
		}
		
		// The timer counts down only while shaking is active.
		_maxTimer -= Time.deltaTime;
		
		if (currentShake_intensity > 0 )
		{
			transform.position = originPosition + UnityEngine.Random.insideUnitSphere * currentShake_intensity;
			transform.rotation = new Quaternion(originRotation.x + UnityEngine.Random.Range(-currentShake_intensity, currentShake_intensity) * .2f, 
			originRotation.y + UnityEngine.Random.Range(-currentShake_intensity, currentShake_intensity) * .2f, 
			originRotation.z + UnityEngine.Random.Range(-currentShake_intensity, currentShake_intensity) * .2f, 
			originRotation.w + UnityEngine.Random.Range(-currentShake_intensity, currentShake_intensity) * .2f);
			
			// Decay is per frame, not per second. At 0.002, an intensity of 0.6 would last 300
			// frames, but _maxTimer ends the shake after 3 seconds.
			currentShake_intensity -= currentShake_decay;
			
			if(currentShake_intensity <= 0 || _maxTimer <= 0)
			{
				_shakeActivated = false;
				transform.position = originPosition;
				transform.rotation = originRotation;
				
				DebugManager.Log("CAMERA PAROU DE TREMER ################################################ "+ Time.time);
				
				Destroy(this);
			}
		}
	}
	
	void Shake(){
		DebugManager.Log("CAMERA TREMENDO ################################################ "+ Time.time);
		
		_shakeActivated = true;
		originPosition = transform.position;
		originRotation = transform.rotation;
		
		currentShake_decay = shake_decay;
		currentShake_intensity = shake_intensity;
	}
	
}
