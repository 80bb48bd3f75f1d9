using System;
using UnityEngine;

/// <summary>
/// The coping on a ramp's top edge, a trigger. Its forward points into the ramp and its up points
/// up. The rider that rolls into it goes into a vert air, or slides along it while braking.
/// </summary>
[Serializable]
public class CopingScript : MonoBehaviour
{
	public float CornerAngle;

	public virtual void OnTriggerEnter(Collider other)
	{
		PlayerScript rider = (PlayerScript)other.GetComponent(typeof(PlayerScript));
		if (!rider) return;
		rider.VertAir(transform);
		rider.VertSlide(transform, true, CornerAngle);
	}
}
