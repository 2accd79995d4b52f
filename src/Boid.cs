/*
 * Moves one flock member by periodically adding a steering acceleration to its rigidbody velocity,
 * using the flock center, flock velocity, target, member list and weights held by its controller.
 */
using UnityEngine;
using System.Collections;

public class Boid : MonoBehaviour
{
	internal BoidControl controller;
	
	IEnumerator Start()
	{
		while (true)
		{
			// Until a controller is assigned, the loop only waits, so steering can begin after
			// spawning.
			if (controller)
			{
				rigidbody.velocity += steer() * Time.deltaTime;
				
				// enforce minimum and maximum speeds for the boids
				float speed = rigidbody.velocity.magnitude;
				if (speed > controller.maxVelocity)
				{
					rigidbody.velocity =
						rigidbody.velocity.normalized * controller.maxVelocity;
				}
				else if (speed < controller.minVelocity)
				{
					rigidbody.velocity =
						rigidbody.velocity.normalized * controller.minVelocity;
				}
			}
			float waitTime = Random.Range(0.3f, 0.5f);
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	Vector3 steer()
	{
		Vector3 center = controller.flockCenter - transform.localPosition;
		Vector3 velocity = controller.flockVelocity - rigidbody.velocity;
		Vector3 follow = controller.target.localPosition - transform.localPosition;
		
		// This is slow, there are better ways to perform this force.
		Vector3 separation = Vector3.zero;
		foreach (Boid boid in controller.boids)
		{
			if (boid == this) continue;
			Vector3 relativePos = transform.localPosition - boid.transform.localPosition;
			// Each neighbour pushes away with a length of one over its distance, so a boid 2 units
			// off adds 0.5.
			separation += relativePos / relativePos.sqrMagnitude;
		}
		
		// Randomness is useful to make boids scatter.
		Vector3 randomize = new Vector3(
			(Random.value * 2) - 1,
			(Random.value * 2) - 1,
			(Random.value * 2) - 1);
		
		// Normalizing gives the random push unit length, so randomizeWeight alone sets its
		// strength.
		randomize.Normalize();
		
		return
			controller.centerWeight * center +
				controller.velocityWeight * velocity +
				controller.separationWeight * separation +
				controller.followWeight * follow +
				controller.randomizeWeight * randomize;
	}
}
