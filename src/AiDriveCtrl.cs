/*
 * Draws editor gizmo rays left, right and backward from the car, each scaled by its matching
 * distance field.
 */
using UnityEngine;

public class AiDriveCtrl : MonoBehaviour
{
	public LayerMask ignoreLayers;
	private float hor = 0f;
	private float ver = 0f;

    public float forwardDistance = 10f;
    public float leftDistance = 10f;
    public float rightDistance = 10f;

	void Start()
	{
	
	}

	void Update()
	{	
	
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawRay(transform.position, -transform.right * leftDistance);
        Gizmos.DrawRay(transform.position, transform.right * rightDistance);
        // Uses -forward because Drive pushes cars along -transform.forward when throttle is
        // positive.
        Gizmos.DrawRay(transform.position, -transform.forward * forwardDistance);
    }
}
