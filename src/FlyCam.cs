/*
 * Flies the object around WaypointCam's static waypoint list in a loop. Each frame it turns
 * smoothly toward the current waypoint and moves forward at moveSpeed. Once it is within
 * magnitudeMax of that waypoint it advances to the next one, wrapping back to the first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
	private int currentWaypoint = 0;
	public float rotateSpeed = 1.0f;
	public float moveSpeed = 10.0f;
	public float magnitudeMax = 10.0f;
	
	void Update ()
	{
		if(WaypointCam.waypoints.Length>0)
		{
			var relativePoint = transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);
			
			var lookPos = WaypointCam.waypoints[currentWaypoint].position - transform.position;
			var rotation = Quaternion.LookRotation(lookPos);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
			var fwd = transform.TransformDirection(Vector3.forward);
			transform.position += fwd*moveSpeed*Time.deltaTime;
			
			if (relativePoint.magnitude<magnitudeMax) 
			{
				currentWaypoint++;
				if(currentWaypoint>=WaypointCam.waypoints.Length)
				{
					currentWaypoint=0;
				}
			}
		}
	}
}
