// Stand-in for the Unity engine: Rigidbody2D (velocity, gravity, forces; moved by Physics2D's fixed step).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        [System.NonSerialized] Vector2 vel;
        [System.NonSerialized] internal Vector2 force, moved;

        public Rigidbody2D() { Physics2D.Hook(); }

        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value == RigidbodyType2D.Static) vel = Vector2.zero; }
        }
        public bool isKinematic
        {
            get => type == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }
        public Vector2 velocity
        {
            get => vel;
            set { if (type != RigidbodyType2D.Static) vel = value; }
        }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force) { if (type == RigidbodyType2D.Dynamic) this.force += force; }

        /// <summary>
        /// Velocity gets no drag here, unlike Unity, where a body's drag setting damps it each
        /// step.
        /// </summary>
        internal void Integrate(float dt)
        {
            moved = Vector2.zero;
            if (type == RigidbodyType2D.Static) return;
            if (type == RigidbodyType2D.Dynamic)
                vel += (Physics2D.gravity * gravityScale + force / (mass > 0f ? mass : 1f)) * dt;
            force = Vector2.zero;
            moved = vel * dt;
            if (moved.x != 0f || moved.y != 0f) transform.position += (Vector3)moved;
        }
    }
}
