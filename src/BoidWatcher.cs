/*
 * Keeps this object facing the BoidController flock center, shifted by the controller's position.
 */
using UnityEngine;

public class BoidWatcher : MonoBehaviour
{
	public BoidController boidController;
	
	void LateUpdate()
	{
		if (boidController)
			transform.LookAt(boidController.flockCenter + boidController.transform.position);
	}
}
