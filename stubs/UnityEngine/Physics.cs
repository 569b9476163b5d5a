// Stand-in for the Unity engine (a host that can't run here): the 2D physics components, with only
// the members that the game calls. Nothing is simulated: the host delivers collisions with SendMessage.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Inside the box of size around the object's position, scaled by its localScale.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 offset = point - (Vector2)transform.position;
            return Math.Abs(offset.x) <= size.x * transform.localScale.x / 2 && Math.Abs(offset.y) <= size.y * transform.localScale.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override bool OverlapPoint(Vector2 point)
        {
            return (point - (Vector2)transform.position).magnitude <= radius * transform.localScale.x;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpringJoint2D : Behaviour
    {
        public float frequency;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public GameObject gameObject => collider.gameObject;

        public Transform transform => collider.transform;
    }
}
