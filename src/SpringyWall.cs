/*
 * Launches a spring-jointed wall once it has been pulled at least pullbackAmount away from its
 * start position. The joint frequency, mirrored into the WallSegment's OriginalFrequency, is set
 * to launchSpeed for one second and then restored. The springifier's WallSpringifier holds state
 * shared with other walls. Each launch clears bounceFlag, and the first reset after it decrements
 * destroyFlag. Once destroyFlag is 0 after a reset, the springifier's DeSpring is called.
 */
using System.Collections;
using UnityEngine;

public class SpringyWall : MonoBehaviour
{
    public float pullbackAmount;
    public float launchSpeed;

    private Vector3 initialPosition;
    private float initialSpringFrequency;
    private SpringJoint2D springJoint;
    private bool springing = false;

    public GameObject springifier;

    // Use this for initialization
    void Start()
    {
        initialPosition = transform.position;
        springJoint = GetComponent<SpringJoint2D>();
        initialSpringFrequency = springJoint.frequency;
        springing = false;
    }

    // Update is called once per frame
    void Update()
    {
        // springing blocks a second coroutine while a launch is under way.
        if (!springing)
        {
            float dist = (initialPosition - transform.position).magnitude;
            if (dist >= pullbackAmount)
                StartCoroutine(Spring());
        }
    }

    private IEnumerator Spring()
    {
        // Reads the frequency at launch time, so ResetSpring restores the value current then.
        initialSpringFrequency = springJoint.frequency;
        springJoint.frequency = GetComponent<NWallSegment.WallSegment>().OriginalFrequency = launchSpeed;
        springing = true;
        springifier.GetComponent<WallSpringifier>().bounceFlag = false;
        yield return new WaitForSeconds(1f);
        ResetSpring();
        if (springifier.GetComponent<WallSpringifier>().destroyFlag == 0)
            DeSpring();
    }

    private void ResetSpring()
    {
        springJoint.frequency = GetComponent<NWallSegment.WallSegment>().OriginalFrequency = initialSpringFrequency;
        springing = false;
        // Walls sharing a springifier all clear bounceFlag when they launch, and only the first to
        // reset decrements destroyFlag before setting the flag again. As a result, simultaneous
        // launches count once. For example, destroyFlag 2 drops to 1 after one joint launch and to
        // 0 after the next.
        if (!springifier.GetComponent<WallSpringifier>().bounceFlag)
            springifier.GetComponent<WallSpringifier>().destroyFlag--;
        springifier.GetComponent<WallSpringifier>().bounceFlag = true;
    }

    private void DeSpring()
    {
        springifier.GetComponent<WallSpringifier>().DeSpring();
    }
}
