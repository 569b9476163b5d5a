using UnityEngine;
using NCell;
using NPlayerCell;

namespace NNonPlayerCell
{
    /// <summary>
    /// A cell that is not the player's; a diseased one is cured by the player's touch, one cure a
    /// disease.
    /// </summary>
    public class NonPlayerCell : Cell
    {
        public triggerdeli onCure = () => {};

        [SerializeField]
        private bool curable = true;

        [SerializeField]
        private int dCount;

        public bool canCure()
        {
            return curable;
        }

        public int getDCount()
        {
            return dCount;
        }

        /// <summary>
        /// Takes only the cure it needs from the player cell, or one of its parts, that touches it;
        /// onCure runs when the last disease goes.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D target)
        {
            PlayerCell player = target.transform.root.GetComponent<PlayerCell>();
            if (player == null || !canCure() || dCount < 1)
                return;
            int taken = System.Math.Min(player.cure, dCount);
            player.cure -= taken;
            dCount -= taken;
            if (dCount == 0)
                onCure();
        }
    }
}
