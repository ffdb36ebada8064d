// Stand-in for the Unity engine's 2D physics components: only the members the game's scripts call.
// Engine.cs moves the bodies and sends the contact messages.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        // A force acts for one physics step.
        public void AddForce(Vector2 force) => velocity += force * (Engine.Step / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // Half the size of the box it is taken as.
        internal virtual Vector2 Half => Vector2.zero;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Half => size * 0.5f;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Half => new Vector2(radius, radius);
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other) => gameObject = other;
    }
}
