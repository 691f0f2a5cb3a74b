/*
 * Keeps each wheel model in step with its WheelCollider every frame. A downward raycast places the
 * model on the ground, or at full suspension drop when nothing is hit. Its rotation combines spin
 * accumulated from the collider's rpm with steering on front wheels. wheelGraphics and
 * isFrontWheel are indexed alongside wheelColliders, so they need at least as many entries.
 */
using UnityEngine;

public class VehicleCarWheel : MonoBehaviour
{
	[SerializeField]
	private WheelCollider[] wheelColliders = new WheelCollider[4];

	[SerializeField]
	private Transform[] wheelGraphics = new Transform[4];

	[SerializeField]
	private bool[] isFrontWheel = new bool[4];

	public float myTurningWheel;

	private float extraTurn = 1.3f;

	private Vector3[] updatedPosition = new Vector3[4];

	private Quaternion[] updatedRotation = new Quaternion[4];

	private float[] rotationValue = new float[4];

	public float minRotation = 1f;

	private void Awake()
	{
		// The per-wheel buffers are resized to the collider count, so they follow however many
		// colliders the inspector holds.
		updatedPosition = new Vector3[wheelColliders.Length];
		updatedRotation = new Quaternion[wheelColliders.Length];
		rotationValue = new float[wheelColliders.Length];
	}

	private void Update()
	{
		Handle_RealPhysics_ForPosition();
		Handle_RealPhysics_ForRotation();
	}

	private void Handle_RealPhysics_ForPosition()
	{
		for (int i = 0; i < wheelColliders.Length; i++)
		{
			RaycastHit hitInfo;
			Vector3 wheelCenter = wheelColliders[i].transform.TransformPoint(wheelColliders[i].center);
			// The ray length covers suspension travel plus radius; on a hit, the model's centre is
			// placed one radius above the contact point.
			if (Physics.Raycast(wheelCenter, -wheelColliders[i].transform.up, out hitInfo, wheelColliders[i].suspensionDistance + wheelColliders[i].radius))
			{
				updatedPosition[i] = hitInfo.point + wheelColliders[i].transform.up * wheelColliders[i].radius;
			}
			else
			{
				updatedPosition[i] = wheelCenter - wheelColliders[i].transform.up * wheelColliders[i].suspensionDistance;
			}
			wheelGraphics[i].position = updatedPosition[i];
		}
	}

	private void Handle_RealPhysics_ForRotation()
	{
		for (int i = 0; i < wheelColliders.Length; i++)
		{
			// Steering input is scaled by 1.3 and clamped to plus or minus 60 degrees: an input of
			// 50 gives 65, which is clamped to 60.
			float steerAngle = myTurningWheel * extraTurn;
			if (steerAngle > 60f)
			{
				steerAngle = 60f;
			}
			if (steerAngle < -60f)
			{
				steerAngle = -60f;
			}
			if (isFrontWheel[i])
			{
				updatedRotation[i] = wheelColliders[i].transform.rotation * Quaternion.Euler(rotationValue[i], steerAngle, 0f);
			}
			else
			{
				updatedRotation[i] = wheelColliders[i].transform.rotation * Quaternion.Euler(rotationValue[i], 0f, 0f);
			}
			// After SmoothRotation, the collider rpm is added as degrees per second of spin about
			// the model's X axis.
			rotationValue[i] += SmoothRotation(wheelColliders[i].rpm) * Time.smoothDeltaTime;
			wheelGraphics[i].rotation = updatedRotation[i];
		}
	}

	private float SmoothRotation(float value)
	{
		float minSpinSpeed = 300f;
		// Rpm strictly inside plus or minus minRotation becomes zero. Slower spin beyond that band
		// is raised to 300 in magnitude, so 120 becomes 300 and -120 becomes -300.
		if (value < minRotation && value > -minRotation)
		{
			value = 0f;
		}
		else if (value > minRotation && value < minSpinSpeed)
		{
			value = minSpinSpeed;
		}
		else if (value < -minRotation && value > -minSpinSpeed)
		{
			value = -minSpinSpeed;
		}
		return value;
	}

	public void _WheelTurn(float value)
	{
		myTurningWheel = value;
	}
}
