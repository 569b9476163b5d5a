using UnityEngine;

namespace NWallSegment
{
    /// <summary>
    /// One segment of a wall, held by its spring.
    /// </summary>
    public class WallSegment : MonoBehaviour
    {
        public float OriginalFrequency;
    }
}
