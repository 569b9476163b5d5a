/*
 * Fills the attached EdgeCollider2D with a closed ring of points in Awake. The ring's radius is
 * scale multiplied by the object's x scale, and the points are stored in reverse angle order.
 */
using UnityEngine;

public class CircularEdgeColliderGenerator : MonoBehaviour {
	[SerializeField]
	int numberOfPoints = 360;
	[SerializeField]
	float scale = 1.5f;

	private void Awake()
	{
		EdgeCollider2D edgeCollider2D = GetComponent<EdgeCollider2D>();
		scale *= transform.localScale.x;
		Vector2[] edgeColliderPoints = new Vector2[numberOfPoints];

		if (edgeCollider2D == null)
		{
			Debug.LogError("EdgeCollider2D missing from wall");
			return;
		}
		for (int i = 0; i < numberOfPoints; i++)
		{
			// Dividing by numberOfPoints - 1 makes t run from 0 to 1 inclusive, so the first and
			// last points coincide and the ring closes. With 360 points, t steps by 1/359.
			edgeColliderPoints[numberOfPoints - i - 1] = getPointOnCircle((float)i / (numberOfPoints - 1));
		}

		edgeCollider2D.points = edgeColliderPoints;
	}

	private Vector2 getPointOnCircle(float t)
	{
		float rad = 2 * Mathf.PI * t;
		return new Vector2(scale * Mathf.Cos(rad), scale * Mathf.Sin(rad));
	}
}
