/*
 * Turns a wall piece into a diseased patch that the player cell cures by hitting it fast enough. A
 * cure adds cureVal to the player, replaces each child named "DiseaseEmitter" with a shine
 * particle, plays a pop and removes this component. Removing the component runs OnDestroy, which
 * calls onDestroy. That callback is one static delegate shared by every DiseaseWall, so
 * setDestroy, or any direct assignment, replaces the handler for all walls at once. Start loads
 * the sound and particle from Resources into static fields.
 */
using UnityEngine;
using NCell;
using NPlayerCell;

namespace NDisease
{
    public class DiseaseWall : MonoBehaviour
    {
        public int cureVal;

        [SerializeField]
        public float minVelocity;

        [SerializeField]
        static AudioClip disease_pop;

        [SerializeField]
        static GameObject shine_particle;

        public delegate void destroydeli();
		/// <summary>
		/// Starts as an empty lambda so OnDestroy can invoke it before any handler has been
		/// assigned.
		/// </summary>
		public static destroydeli onDestroy = () => {};

        // Use this for initialization
        void Start()
        {
            disease_pop = (AudioClip)Resources.Load("Audio/SFX/pop_1");
            shine_particle = (GameObject)Resources.Load("ShineParticle");
        }

        protected void OnCollisionEnter2D(Collision2D target)
        {
            Transform place = target.transform;
            // Climbs from the hit object up to the player cell. A "CellSegment" jumps two parents,
            // a "Nucleus" one parent, and any other name ends the check without effect.
            while (true)
            {
                switch (place.gameObject.name)
                {
                    case "PlayerCell":
                        Vector2 velocity = place.rigidbody2D.velocity;
                        // Only impacts faster than minVelocity cure the wall; slower touches
                        // return and leave it diseased.
                        if (velocity.magnitude > minVelocity)
                        {
                            place.gameObject.GetComponent<PlayerCell>().addCure(gameObject.GetComponent<DiseaseWall>().cureVal);
							foreach (Transform sub in transform) {
								if (sub.name == "DiseaseEmitter") {
									GameObject shine = Instantiate(shine_particle) as GameObject;
									shine.transform.position = sub.gameObject.transform.position;
									Destroy(sub.gameObject);
								}
							}
                            AudioSource.PlayClipAtPoint(disease_pop, transform.position, 1.0f);
                            // Destroys only this component, not the wall object, so the wall stays
                            // in place but can no longer be cured again.
                            Destroy(this);
                        }
                        return;
                    case "CellSegment":
                        if (place.parent.parent.name == "PlayerCell")
                        {
                            place = place.parent.parent;
                        }
                        else
                        {
                            return;
                        }
                        continue;
                    case "Nucleus":
                        if (place.parent.name == "PlayerCell")
                        {
                            place = place.parent;
                        }
                        else
                        {
                            return;
                        }
                        continue;
                    default:
                        return;
                }
            }
        }

        public void setDestroy(destroydeli function)
        {
            onDestroy = function;
        }

        /// <summary>
        /// Unity also calls this when the object is destroyed with its scene, so the shared handler
        /// runs then as well.
        /// </summary>
        public void OnDestroy() {
            onDestroy();
        }


    }
}
