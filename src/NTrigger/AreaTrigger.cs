using UnityEngine;
using NPlayerCell;
using NAIPersonalityFSM;
using NCell;

namespace NTrigger {
	/// <summary>
	/// Superclass for all area trigger scripts which have to be placed on a GameObject with BoxCollider and isTrigger flag set to true.
	/// </summary>
	public class AreaTrigger : MonoBehaviour {
	
		/// <summary>
		/// Called on first update. Abstract method to add initialization checks.
		/// </summary>
		protected virtual void Start() {
		
		}
	
		/// <summary>
		/// Called every frame. This method will always be called in order to allow for state transition.
		/// </summary>
		protected virtual void Update() {
		
		}
	
		/// <summary>
		/// The actual action that is triggered when the trigger shall be triggered.
		/// The trigger will be triggered immediately. In order to use delayed triggers please refer to the DelayedAreaTrigger class.
		/// </summary>
		public virtual void triggerAction() {
		
		}
	
	    /// <summary>
	    /// Called when an object leaves the trigger area; does nothing unless a subclass overrides
	    /// it.
	    /// </summary>
	    public virtual void triggerExitAction() 
	    { 
	    }
	
		/// <summary>
		/// Called by the engine when an object enters the trigger area; only the player cell, or one of its parts, triggers the action.
		/// </summary>
		protected void OnTriggerEnter2D(Collider2D other) {
			if(other.transform.root.GetComponent<PlayerCell>())
				triggerAction();
		}
	
		/// <summary>
		/// Called by the engine when an object leaves the trigger area; only the player cell, or one of its parts, counts.
		/// </summary>
		protected void OnTriggerExit2D(Collider2D other) {
			if(other.transform.root.GetComponent<PlayerCell>())
				triggerExitAction();
		}
	
		/// <summary>
		/// Draws a Gizmo of the collider which is especially useful for debugging purposes.
		/// </summary>
		protected virtual void OnDrawGizmos() {
		
			Gizmos.color = Color.black;
		
			// Uses the circle collider when one is present; otherwise a BoxCollider2D must exist
			// or this throws.
			if(gameObject.GetComponent<CircleCollider2D>())
				Gizmos.DrawWireSphere(transform.position, gameObject.GetComponent<CircleCollider2D>().radius);
			else
				Gizmos.DrawWireCube(transform.position, gameObject.GetComponent<BoxCollider2D>().size);
		}
	}
}
