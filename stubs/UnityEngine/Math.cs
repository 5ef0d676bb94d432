// Stand-in for the Unity engine (UnityEngine), not Unity itself: the vector, math and 2D physics
// members that the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
    }

    public struct Rect
    {
    }

    public struct LayerMask
    {
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        /// <summary>True when the two differ by no more than a few units in their last place.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1e-44f);
        }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        /// <summary>An int from min up to max, max left out.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? source.Next(min, max) : min;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>A box of the given size centred on its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        internal float distance;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box collider of an active object along the ray. A box that holds the origin is
        /// hit at once, at the origin, as Unity's queries that start in colliders are.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float[] o = { origin.x, origin.y };
            float[] d = { direction.x / length, direction.y / length };
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = distance;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled) continue;
                float[] min = { go.transform.position.x - box.size.x / 2, go.transform.position.y - box.size.y / 2 };
                float[] max = { go.transform.position.x + box.size.x / 2, go.transform.position.y + box.size.y / 2 };
                float enter = 0f, exit = float.PositiveInfinity;
                int face = -1;
                float faceValue = 0f;
                bool missed = false;
                for (int axis = 0; axis < 2 && !missed; axis++)
                {
                    if (d[axis] == 0f)
                    {
                        missed = o[axis] < min[axis] || o[axis] > max[axis];
                        continue;
                    }
                    float near = d[axis] > 0 ? min[axis] : max[axis];
                    float far = d[axis] > 0 ? max[axis] : min[axis];
                    float t0 = (near - o[axis]) / d[axis];
                    float t1 = (far - o[axis]) / d[axis];
                    if (t0 > enter) { enter = t0; face = axis; faceValue = near; }
                    exit = Math.Min(exit, t1);
                    missed = enter > exit;
                }
                if (missed || exit < 0f || enter > bestDistance) continue;
                if (best.collider != null && enter >= best.distance) continue;
                Vector2 point = new Vector2(o[0] + d[0] * enter, o[1] + d[1] * enter);
                // The face that the ray enters through gives that coordinate exactly.
                if (face == 0) point.x = faceValue;
                if (face == 1) point.y = faceValue;
                best = new RaycastHit2D { collider = box, point = point, distance = enter };
                bestDistance = enter;
            }
            return best;
        }
    }
}
