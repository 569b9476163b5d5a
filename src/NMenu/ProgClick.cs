using UnityEngine;

namespace NMenu
{
    /// <summary>
    /// The completion marker on a full progress bar: a click on it goes on to the next level.
    /// </summary>
    public class ProgClick : MonoBehaviour
    {
        void OnMouseDown()
        {
            Object.FindObjectOfType<trigger_win>().nextLevel();
        }
    }
}
