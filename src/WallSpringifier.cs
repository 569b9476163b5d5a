using UnityEngine;

/// <summary>
/// Makes walls springy; destroyFlag counts the launches without a bounce that it allows.
/// </summary>
public class WallSpringifier : MonoBehaviour
{
    public bool bounceFlag;
    public int destroyFlag;

    /// <summary>
    /// Removes the springiness from every wall that this springifier drives.
    /// </summary>
    public void DeSpring()
    {
        foreach (SpringyWall wall in Object.FindObjectsOfType<SpringyWall>())
        {
            if (wall.springifier == gameObject)
                Destroy(wall);
        }
    }
}
