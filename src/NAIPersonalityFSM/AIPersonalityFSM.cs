using UnityEngine;

namespace NAIPersonalityFSM
{
    /// <summary>
    /// Drives a cell's behaviour; its kind tells enemies from harmless cells.
    /// </summary>
    public class AIPersonalityFSM : MonoBehaviour
    {
    }
}
