// Stand-in for the Unity engine (not Unity itself): 2D colliders, layers and ray casts, and the
// renderers, particles, sound, canvases and gizmos, which keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed list, where unnamed slots hold empty strings. Unity
        /// reads them from the project's layer settings.
        /// </summary>
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Bounds" };
        public int value;

        public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
                if (NameToLayer(layerName) >= 0)
                    mask |= 1 << NameToLayer(layerName);
            return mask;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world box from position, offset, size, scale and the z turn.</summary>
        public Bounds bounds
        {
            get
            {
                return Bounds.Turned(transform.TransformPoint(offset), Vector3.Scale(LocalSize(), transform.lossyScale), transform.rotation);
            }
        }

        internal virtual Vector2 LocalSize() { return new Vector2(0, 0); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 LocalSize() { return size; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize()
        {
            Vector3 scale = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return new Vector2(2 * r / Mathf.Abs(scale.x), 2 * r / Mathf.Abs(scale.y));
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest box collider on the mask's layers that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float length = direction.magnitude;
            if (length == 0)
                return hit;
            Vector2 d = direction / length;
            foreach (var go in Host.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                // Only box colliders are tested, and each only by its bounds, so a ray passes
                // through circle and other colliders. Unity's Physics2D.Raycast hits every 2D
                // collider shape.
                foreach (var box in go.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled)
                        continue;
                    Bounds b = box.bounds;
                    float near = 0, far = distance;
                    if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far))
                        continue;
                    if (hit.collider == null || near < hit.distance)
                        hit = new RaycastHit2D { point = origin + d * near, distance = near, collider = box };
                }
            }
            return hit;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-9f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material material;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return base.bounds;
                return Bounds.Turned(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale), transform.rotation);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };
        public float widthMultiplier = 1;
        public bool useWorldSpace = true;
        public Gradient colorGradient = new Gradient();

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Length; i++)
                points[i] = positions[i];
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit = 100;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot is ignored, so a sprite's bounds are always centred on its origin. In
            // Unity the pivot moves them; a pivot of (0, 0), for example, puts the origin at a
            // corner.
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Material : Object { }

    public class ParticleSystem : Component
    {
        public MainModule main = new MainModule { duration = 5, startLifetime = new MinMaxCurve(5) };

        public struct MainModule
        {
            public float duration;
            public MinMaxCurve startLifetime;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing: a one-shot prints "sound: clip".</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else
                Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
