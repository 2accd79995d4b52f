using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns the flock as children of this object. Each frame it publishes the flock's mean local
/// position and mean velocity, which every BoidFlocking steers by.
/// </summary>
public class BoidController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last controller to wake is the one other scripts reach.
	/// </summary>
	public static BoidController m_Instance { get; private set; }

    private void Awake()
    {
        m_Instance = this;
    }

    public BoidFlocking prefab;  	// Prefab of a single boid.
	public Transform target;		// This is the target we would go to.
	internal Vector3 flockCenter;	// The flock center.
	internal Vector3 flockVelocity;	// The flock velocity.
	
	// Params controlling the velocities of the boids. 
	public float minVelocity = 5;    
	public float maxVelocity = 20;    
	public float randomness = 1;
	public int flockSize = 20;

	private List<BoidFlocking> boids = new List<BoidFlocking>();

	void Start()
	{
		// First initialize the flock.
		for (int i=0; i<flockSize; i++)
		{
			// Each boid starts at the controller's pose and is then scattered inside this object's
			// collider bounds, so the controller needs a collider.
			BoidFlocking boid = Instantiate(prefab, transform.position, transform.rotation) as BoidFlocking;
			boid.transform.parent = transform;
			
			//Send it an ID
			boid.m_ID = i;
			
			//Size dependent on number of boids - big if sparse small if many
			if(flockSize == 10)
				boid.m_MinSize = 0;
			else
			{
				boid.m_MinSize = Random.Range(0.1f, 0.6f);
			}
			
			// Random.value in [0,1] times the bounds size, minus the extents, gives an offset in
			// [-extents, +extents]. For example, a size of 10 gives -5..5.
			boid.transform.localPosition = new Vector3(
				Random.value * collider.bounds.size.x,
				Random.value * collider.bounds.size.y,
				Random.value * collider.bounds.size.z) - collider.bounds.extents;
			
			// Without this link the boid's steering loop does nothing.
			boid.controller = this;
			boids.Add(boid);
		}
	}
	
	void Update()
	{
		// Find the center of our flock and its velocity.
		Vector3 center = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		
		foreach (BoidFlocking boid in boids)
		{
			center += boid.transform.localPosition;
			velocity += boid.rigidbody.velocity;
		}

		// Divides by flockSize rather than boids.Count; the two match after Start.
		flockCenter = center / flockSize;
		flockVelocity = velocity / flockSize;		
	}


    //What to do when a beat has hit for a certain boid
    public void Beat(int which)
    {
        // which is a boid ID, 0 to flockSize-1. The boid's Update shrinks it back from this size
        // toward m_MinSize.
        boids[which].m_Sizer = 0.5f ;//how big should they get one the beat
    }

}

public class BoidFlocking : MonoBehaviour
{
	internal BoidController controller;
	public int m_ID;
	public Vector3 m_OldPos;
	public float m_Sizer ;
	public float m_MinSize;
	/// <summary>
	/// Runs for the boid's lifetime and re-steers every 0.05 s rather than every frame.
	/// Time.deltaTime is still the last frame's length.
	/// </summary>
	IEnumerator Start()
	{
		m_OldPos = transform.position;
		m_Sizer = 1;
		
		while (true)
		{
			if (controller)
			{
				rigidbody.velocity += steer() * Time.deltaTime;
				
				// enforce minimum and maximum speeds for the boids
				float speed = rigidbody.velocity.magnitude;
				// Keeps speed within [minVelocity, maxVelocity]. A zero velocity stays zero, since
				// normalizing a zero vector gives zero.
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
				
				if(m_OldPos != transform.position)
				{
					m_OldPos = transform.position;
					
				}
			}
			float waitTime = Random.Range(0.05f, 0.05f);
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	Vector3 steer()
	{
		Vector3 randomize = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1);
		randomize.Normalize();
		
		randomize *= controller.randomness;
		
		// Cohesion plus velocity matching: the pull toward the flock centre and the difference
		// from the mean flock velocity.
		Vector3 centerPlusVelocity = controller.flockCenter - transform.localPosition + controller.flockVelocity - rigidbody.velocity;
		
		
		Vector3 follow = controller.target.localPosition - transform.localPosition;
		
		// Following the target weighs twice as much as cohesion, and the random jitter has length
		// randomness.
		Vector3 retVal = (centerPlusVelocity + follow  * 2.0f + randomize) ;
		
		Vector3 targPos = centerPlusVelocity + follow  * 2.0f;
		
		transform.LookAt( transform.position + targPos );
		
		return retVal;
	}
	
	void Update() {
		
		//Change size on beats
		float targetSize = m_MinSize;
		
		// Size decays by 0.3 per second down to m_MinSize. A beat to 0.5 with a minimum of 0.2
		// settles in about one second. A minimum above the current size snaps straight to it.
		if(m_Sizer > targetSize)
		{
			m_Sizer -= 0.3f*Time.deltaTime;
		}
		else if(m_Sizer < targetSize)
			m_Sizer = targetSize;
		
		
		transform.localScale = new Vector3(m_Sizer,m_Sizer,m_Sizer);
		
	}
	
	
}
