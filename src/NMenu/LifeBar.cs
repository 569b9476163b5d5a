using UnityEngine;

namespace NMenu
{
    /// <summary>
    /// A progress bar whose material shows the filled fraction through its alpha cutoff.
    /// </summary>
    public class LifeBar : MonoBehaviour
    {
        /// <summary>
        /// With half set, each of two bars fills its own half, so the fraction is doubled.
        /// </summary>
        public void notifyPercentage(float percentage, bool half)
        {
            renderer.material.SetFloat("_Cutoff", 1 - (half ? 2 * percentage : percentage));
        }
    }
}
