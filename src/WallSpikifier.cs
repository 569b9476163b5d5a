using UnityEngine;

/// <summary>
/// Makes walls spiky; SpikyWall holds a reference to it.
/// </summary>
public class WallSpikifier : MonoBehaviour
{
}
