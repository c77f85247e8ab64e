// Stand-in for part of Unity 4's UnityEngine (Unity does not run here): the components and assets
// that the scripts touch. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string property, Texture texture) => textures[property] = texture;
        public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;
        internal Material Copy() { var m = (Material)ShallowCopy(); foreach (var kv in textures) m.textures[kv.Key] = kv.Value; return m; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        Material[] own;

        public Material sharedMaterial { get => shared.FirstOrDefault(); set => shared = new[] { value }; }

        /// <summary>As in Unity, the first read gives this renderer its own copies of its materials.</summary>
        public Material[] materials
        {
            get { own = own ?? shared.Select(m => m.Copy()).ToArray(); return (Material[])own.Clone(); }
            set { own = (Material[])value.Clone(); }
        }

        internal override void OnCopied() { shared = own ?? shared; own = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float intensity = 1;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        /// <summary>Host-side: the clip last played ("" for the default clip) and whether it plays.</summary>
        public string played;
        public bool playing;

        public void Play() => Play("");
        public void Play(string name) { played = name; playing = true; }
        public void Stop() => playing = false;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 1);
        public Texture texture;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    /// <summary>An axis-aligned box of the given size, centred on its object.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;

        internal bool Holds(Vector3 p) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        /// <summary>Whether the two boxes overlap once this one is grown by margin (shrunk if negative).</summary>
        internal bool Overlaps(Collider o, float margin = 0)
        {
            Vector3 m = new Vector3(margin, margin, margin), a = min - m, b = max + m, c = o.min, d = o.max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }

        /// <summary>Where along origin + dir * t (t from 0) the ray enters this box grown by pad, or -1.</summary>
        internal float Enter(Vector3 origin, Vector3 dir, Vector3 pad)
        {
            Vector3 lo = min - pad, hi = max + pad;
            float t0 = 0, t1 = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, v = { dir.x, dir.y, dir.z };
            float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(v[i]) < 1e-9f) { if (o[i] < l[i] || o[i] > h[i]) return -1; continue; }
                float a = (l[i] - o[i]) / v[i], b = (h[i] - o[i]) / v[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
                if (t0 > t1) return -1;
            }
            return t0;
        }
    }

    public class BoxCollider : Collider { }
    public class CharacterController : Collider { }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Host.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                .Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>A ray from the camera through a point of the view (0..1 each way), 60 degrees high.</summary>
        public Ray ViewportPointToRay(Vector3 p)
        {
            float half = (float)Math.Tan(Math.PI / 6), aspect = (float)Screen.width / Screen.height;
            Vector3 dir = transform.forward + transform.right * ((2 * p.x - 1) * half * aspect) + transform.up * ((2 * p.y - 1) * half);
            return new Ray(transform.position, dir);
        }
    }

    public class Collision
    {
        public GameObject gameObject => collider.gameObject;
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject => collider.gameObject;
        public Collider collider;
    }
}
