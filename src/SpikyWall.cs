/*
 * Damages any cell whose segment touches this wall. It then sets the cell's velocity to point
 * straight away from the wall's centre at speed knockback.
 */
using UnityEngine;

public class SpikyWall : MonoBehaviour {
	
	public WallSpikifier parentScript;
	public int damage;
	public float knockback;

	// Use this for initialization
	protected void Start () {
	
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
	    GameObject colObj = collision.collider.gameObject;
	    if (colObj.tag == "CellSegment")
		{
	        // A segment's owning cell sits two parents above it.
	        GameObject colCell = colObj.transform.parent.parent.gameObject;
			colCell.GetComponent<NCell.Cell>().doNormalDamageSet(damage);

	        Vector2 offsetVec = colCell.transform.position - this.transform.position;
	        // Atan2 followed by cos and sin gives a unit direction, so the new velocity is always
	        // exactly knockback in size, whatever the distance. It replaces the cell's previous
	        // velocity instead of adding to it.
	        float angle = Mathf.Atan2(offsetVec.y, offsetVec.x);
	        colCell.rigidbody2D.velocity = new Vector2(Mathf.Cos(angle) * knockback, Mathf.Sin(angle) * knockback);
		}
	}
}
