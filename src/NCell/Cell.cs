using UnityEngine;

namespace NCell
{
    /// <summary>
    /// Base of every cell: its health, waking and sleeping, and a callback when it goes.
    /// </summary>
    public class Cell : MonoBehaviour
    {
        public delegate void triggerdeli();
        /// <summary>
        /// The empty default keeps OnDestroy from hitting null.
        /// </summary>
        public triggerdeli onDestroy = () => {};

        [SerializeField]
        protected int health = 100;

        public void activate()
        {
            enabled = true;
        }

        public void deactivate()
        {
            enabled = false;
        }

        /// <summary>
        /// Takes the damage off the health; the cell's GameObject goes at 0 or below.
        /// </summary>
        public void doNormalDamageSet(int damage)
        {
            health -= damage;
            if (health <= 0)
            {
                Destroy(gameObject);
            }
        }

        public void OnDestroy()
        {
            onDestroy();
        }
    }
}
