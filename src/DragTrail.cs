/*
 * Draws a line from the point where a drag starts to the object's current position, using a
 * LineRenderer copied from a prefab and parented to this object.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour
{
	public LineRenderer lineRendererPrefab;

	LineRenderer lineRenderer;

	// Use this for initialization
	void Start ()
	{
		lineRenderer = Instantiate (lineRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		lineRenderer.transform.parent = this.transform;
		lineRenderer.enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (lineRenderer.enabled) {
			lineRenderer.SetPosition (1, transform.position);
		}
	}

	void OnDrag (DragGesture gesture)
	{
		if (gesture.Phase == ContinuousGesturePhase.Started) {
			lineRenderer.enabled = true;
			lineRenderer.SetPosition (0, transform.position);
			lineRenderer.SetPosition (1, transform.position);
			// Width tapers from 0.01 at the drag start to the object's x scale at the moving end.
			lineRenderer.SetWidth (0.01f, transform.localScale.x);
		} else if (gesture.Phase == ContinuousGesturePhase.Ended) {
			lineRenderer.enabled = false;
		}
	}
}
