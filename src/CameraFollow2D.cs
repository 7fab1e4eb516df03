/*
 * Each physics step, eases this camera toward centering on the target with SmoothDamp; does
 * nothing while target is unset.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {

	public Transform target;

	private Camera cam;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
	}
	
	void FixedUpdate () {
	if (target)
		{
			Vector3 point = cam.WorldToViewportPoint(target.transform.position);
			// Viewport (0.5, 0.5) at the target's depth is the screen center, so delta is the
			// shift that centers the target.
			Vector3 delta = target.transform.position - cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);

		}
	}
}
