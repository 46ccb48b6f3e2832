/*
 * Collects its child transforms, plus its own, into the static waypoints array that FlyCam
 * follows, and draws each one as spheres in the editor while draw is set.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	
	public static Transform[] waypoints;
	public Color WaypointsColor = new Color(1,0,0,1);
	public bool draw=true;

	void Awake ()
	{
		waypoints =  gameObject.GetComponentsInChildren<Transform>();
	}
	
	void OnDrawGizmos()
	{
		if (draw)
		{
			waypoints=gameObject.GetComponentsInChildren<Transform>();
			foreach(var item in waypoints)
			{
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere(item.position,1);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere(item.position,6);
			}
		}
	}
}
