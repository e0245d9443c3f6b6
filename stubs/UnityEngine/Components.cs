// A stand-in for the Unity engine: colliders, ray casts, camera, sound, overlay and UI text.
using System;

namespace UnityEngine
{
    // A box of its transform's localScale around its position
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 p = transform.position, q = other.transform.position, s = transform.localScale, t = other.transform.localScale;
            return Math.Abs(p.x - q.x) * 2 < s.x + t.x && Math.Abs(p.y - q.y) * 2 < s.y + t.y && Math.Abs(p.z - q.z) * 2 < s.z + t.z;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public struct Ray(Vector3 origin, Vector3 direction)
    {
        public Vector3 origin = origin, direction = direction;
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        // The nearest enabled, solid collider that the ray enters
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Triggers are skipped here, unlike Unity, where by default a ray cast also hits
            // trigger colliders.
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Engine.Colliders())
            {
                Vector3 o = ray.origin, d = ray.direction, p = c.transform.position, s = c.transform.localScale;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                if (!c.isTrigger && Slab(o.x, d.x, p.x, s.x, ref near, ref far) && Slab(o.y, d.y, p.y, s.y, ref near, ref far)
                    && Slab(o.z, d.z, p.z, s.z, ref near, ref far) && near >= 0 && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float p, float s, ref float near, ref float far)
        {
            if (d == 0) return Math.Abs(o - p) * 2 <= s;
            float a = (p - s / 2 - o) / d, b = (p + s / 2 - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class Camera : Behaviour
    {
        // From the camera along its yaw, whatever the point
        public Ray ViewportPointToRay(Vector3 position)
        {
            // The ray is always level, with no pitch, unlike Unity, where the camera's full
            // rotation and the given point set its direction.
            float yaw = transform.eulerAngles.y * Mathf.Deg2Rad;
            return new Ray(transform.position, new Vector3(MathF.Sin(yaw), 0, MathF.Cos(yaw)));
        }
    }

    // Keeps its state only: there is no sound device
    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
