// Stand-in for Unity's built-in components (camera, renderers, physics, animation, audio, particles): they keep the
// values their callers set and draw, simulate or play nothing; a physics ray meets the colliders' bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4, DepthOnly = 3 }

    public class Camera : Behaviour
    {
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), x => x.CompareTag("MainCamera"));
        /// <summary>
        /// Always the main camera here, where Unity gives the camera rendering now, or null outside
        /// rendering.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => FindObjectsOfType<Camera>();
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        private Rect? pixelRect_;
        public Rect pixelRect
        {
            get => pixelRect_ ?? new Rect(0f, 0f, Screen.width, Screen.height);
            set => pixelRect_ = value;
        }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public RenderTexture targetTexture { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            if (orthographic)
                return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (local.z == 0f ? 1e-5f : local.z);
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z));
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
        public void Render() { }
    }

    public class Renderer : Component
    {
        Material[] _materials = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity sets this when some camera renders the object; here it only reflects the enabled
        /// and active state.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// Reads give the one stored material, where Unity's material copies the shared one on
        /// first access so edits stay on this renderer.
        /// </summary>
        public Material material { get => _materials.Length > 0 ? _materials[0] : null; set => _materials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => _materials; set => _materials = value; }
        public Material[] sharedMaterials { get => _materials; set => _materials = value; }
        /// <summary>
        /// An empty box at the transform's position, where Unity bounds the rendered mesh in world
        /// space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];
        public int positionCount { get => _positions.Length; set => Array.Resize(ref _positions, value); }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 p) => _positions[index] = p;
        public Vector3 GetPosition(int index) => _positions[index];
        public void SetPositions(Vector3[] positions) { _positions = (Vector3[])positions.Clone(); }
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // The world box around the shape (its rotation left out).
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        /// <summary>
        /// Always misses, where Unity tests the ray against this collider's shape.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    // An upright capsule.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), transform.lossyScale));
    }
    public class Rigidbody : Component
    {
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        /// <summary>
        /// No force is applied and nothing moves velocity or position, as no physics runs here.
        /// </summary>
        public void AddForce(Vector3 force) { }
        /// <summary>
        /// Moves the transform at once, where Unity moves the body at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void Sleep() { }
        public void WakeUp() { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision
    {
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Vector3 relativeVelocity { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct LayerMask
    {
        int _mask;
        public int value { get => _mask; set => _mask = value; }
        public static implicit operator int(LayerMask m) => m._mask;
        public static implicit operator LayerMask(int m) => new LayerMask { _mask = m };
        /// <summary>
        /// Only Unity's built-in layer names exist, so names of layers set up in a project give -1
        /// and GetMask skips them.
        /// </summary>
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => Array.IndexOf(_names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < _names.Length ? _names[layer] : "";
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) _ignored.Add((layer1, layer2));
            else _ignored.Remove((layer1, layer2));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => _ignored.Contains((layer1, layer2)) || _ignored.Contains((layer2, layer1));
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        // The nearest enabled collider of the mask's layers whose bounds the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool hit = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1f;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                // A ray starting inside a box hits at distance 0, where Unity does not report
                // colliders the ray starts inside.
                if (near <= far && (!hit || near < hitInfo.distance))
                {
                    // The normal is the reversed ray, where Unity gives the surface normal at the
                    // hit point.
                    hitInfo = new RaycastHit { point = origin + d * near, normal = -d, distance = near, collider = c };
                    hit = true;
                }
            }
            return hit;
        }
        /// <summary>
        /// Both find nothing, where Unity returns every hit or overlapping collider.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5) => new RaycastHit[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) => new Collider[0];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized => runtimeAnimatorController != null;
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public int layerCount => 1;
        public string lastPlayed { get; private set; }
        public void SetLayerWeight(int layer, float weight) => _weights[layer] = weight;
        public float GetLayerWeight(int layer) => _weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1f : 0f;
        public void SetTrigger(string name) => _params[name] = true;
        public void SetTrigger(int id) => _params[id.ToString()] = true;
        public void ResetTrigger(string name) => _params.Remove(name);
        public void SetBool(string name, bool value) => _params[name] = value;
        public bool GetBool(string name) => _params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => _params[name] = value;
        public void SetFloat(int id, float value) => _params[id.ToString()] = value;
        public float GetFloat(string name) => _params.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => _params[name] = value;
        public int GetInteger(string name) => _params.TryGetValue(name, out object v) && v is int i ? i : 0;
        /// <summary>
        /// Both only record the state name; no state machine or animation runs, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => lastPlayed = stateName;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => lastPlayed = stateName;
        public void Rebind() { }
        public void Update(float deltaTime) { }
        /// <summary>
        /// string.GetHashCode, which .NET may vary between runs, where Unity's hash of a name is
        /// fixed.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public class ParticleSystem : Component
    {
        public class Settings
        {
            public float duration = 5f;
            public bool loop = true;
        }

        // MainModule is a handle on the system's settings, as in Unity.
        public struct MainModule
        {
            internal Settings _s;
            public float duration { get => _s.duration; set => _s.duration = value; }
            public bool loop { get => _s.loop; set => _s.loop = value; }
        }

        readonly Settings _settings = new Settings();
        bool _playing;
        public MainModule main => new MainModule { _s = _settings };
        public bool isPlaying => _playing;
        public bool isStopped => !_playing;
        /// <summary>
        /// Play and Stop only flip the flag; no particles are emitted.
        /// </summary>
        public void Play() { _playing = true; }
        public void Stop() { _playing = false; }
        public void Clear() { }
    }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public float fadeSpeed { get; set; } = 3f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        /// <summary>
        /// Ends by the clock at clip length after Play, ignoring pitch and time, where Unity
        /// reports whether the source is actually playing.
        /// </summary>
        public bool isPlaying => _playing && clip != null && (loop || clip.length <= 0f || Time.time < _endTime);
        float _endTime;
        public void Play()
        {
            _playing = true;
            _endTime = Time.time + (clip != null ? clip.length : 0f);
        }
        /// <summary>
        /// Delays are ignored and play starts at once, where Unity waits first.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        /// <summary>
        /// Plays nothing and leaves isPlaying alone, where Unity plays the clip over the current
        /// sound.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
        public void UnPause() { _playing = true; }
    }
}
