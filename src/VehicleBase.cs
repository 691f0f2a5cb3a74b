/*
 * Gives subclasses shared tuning values and a helper that zeroes any upward velocity on the
 * attached Rigidbody, which it looks up once and caches.
 */
using UnityEngine;

public class VehicleBase : MonoBehaviour
{
	protected float gearSpeedFactor = 100f;

	protected float gearSpeedFactorNPC = 1000f;

	protected float freezedrag = 10f;

	protected float freezeAngularDrag = 30f;

	private Rigidbody rRigidbody;

	protected void RemoveUpwardForce()
	{
		if (rRigidbody == null)
		{
			rRigidbody = GetComponent<Rigidbody>();
		}
		if (rRigidbody.velocity.y > 0f)
		{
			rRigidbody.velocity = new Vector3(rRigidbody.velocity.x, 0f, rRigidbody.velocity.z);
		}
	}
}
