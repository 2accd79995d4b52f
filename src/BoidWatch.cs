/*
 * Each late frame, aims this object at a BoidControl flock center, offset by its position.
 */
using UnityEngine;

public class BoidWatch : MonoBehaviour
{
	public BoidControl boidController;
	
	void LateUpdate()
	{
		if (boidController)
			transform.LookAt(boidController.flockCenter + boidController.transform.position);
	}
}
