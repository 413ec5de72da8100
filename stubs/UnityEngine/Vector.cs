// Stand-in for the Unity engine: vectors, time, random numbers and the 2D rigidbody.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Exact comparison, unlike Unity, whose == also counts vectors a tiny distance apart as
        /// equal; the Vector3 operator below does the same.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public class Rigidbody2D : Component
    {
        public bool freezeRotation;
        public float drag;
        public Vector2 velocity;
        Vector2 force;
        Vector2? movePosition;

        public void AddForce(Vector2 f) => force += f;
        public void MovePosition(Vector2 position) => movePosition = position;

        // Forces to velocity (mass 1), then velocity or a pending MovePosition to position.
        internal void Step()
        {
            velocity = (velocity + force * Time.fixedDeltaTime) * (1f / (1f + Time.fixedDeltaTime * drag));
            force = new Vector2();
            transform.position = movePosition ?? (Vector2)transform.position + velocity * Time.fixedDeltaTime;
            movePosition = null;
        }
    }
}
