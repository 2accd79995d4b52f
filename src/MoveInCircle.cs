/*
 * Moves this object at 6 units per second around a horizontal circle centred on its parent's
 * origin.
 */
using UnityEngine;

public class MoveInCircle : MonoBehaviour {
	
	public float tangentialSpeed;
	public float circumference;
	public float targetRadius;
	public float period;
	public float angularSpeed;
	public float currentAngle;
	
	// Use this for initialization
	void Start () {
		tangentialSpeed = 6;
		circumference = 600;
		// A 600-unit circumference gives a radius of about 95.5 and a period of 100 seconds at
		// speed 6.
		targetRadius = circumference / (2 * Mathf.PI);
		period = circumference / tangentialSpeed;
		angularSpeed = (2 * Mathf.PI) / period;
		
		currentAngle = 0;
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = targetRadius*new Vector3(Mathf.Sin(currentAngle),
		                                                   0,
		                                                   Mathf.Cos(currentAngle)
		                                                   );
		currentAngle += angularSpeed*Time.deltaTime;
		
		// Wrapping keeps the angle within one turn, which Sin and Cos repeat every 2π.
		if(currentAngle > 2*Mathf.PI)
		{
			currentAngle = currentAngle - 2 * Mathf.PI;
		}
	}
	
}
