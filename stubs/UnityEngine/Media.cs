// Stand-in for the Unity engine (UnityEngine): rendering, audio, animation, physics and web components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class GameClock
    {
        public float pos, stamp, rate = 1f;
        public bool running;
        public float now { get { return running ? pos + (Time.time - stamp) * rate : pos; } }
        public void Set(float t) { pos = t; stamp = Time.time; }
        public void Run(bool on) { Set(now); running = on; }
        public void Rate(float r) { Set(now); rate = r; }
        public void Rewind() { running = false; Set(0); }
    }
    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        public Material material { get { return materials[0]; } set { if (mats == null || mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material sharedMaterial { get { return material; } }
        public Material[] materials
        {
            get
            {
                if (mats == null || mats.Length == 0) mats = new Material[1];
                for (int i = 0; i < mats.Length; i++) if (ReferenceEquals(mats[i], null)) mats[i] = new Material();
                return mats;
            }
            set { mats = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
        public Mesh sharedMesh { get { return m; } }
    }
    public sealed class Mesh : Object
    {
        public Mesh() { Clear(); }
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        /// <summary>
        /// These three are empty in this stub, so normals, bounds and vertex order stay as set;
        /// Unity recalculates normals and bounds and reorders the mesh data.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0; }
        /// <summary>
        /// Ignored in this stub, unlike Unity, which sets the texture offset of the named property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
        /// <summary>
        /// Always true in this stub; Unity returns true only when the material's shader has the
        /// named property.
        /// </summary>
        public bool HasProperty(string propertyName) { return true; }
    }
    public sealed class Shader : Object
    {
        /// <summary>
        /// Never null here, since any name gives a new shader; Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }
    public sealed class Texture2D : Texture
    {
        Color[] px;
        byte[] loaded;
        public Texture2D(int width, int height) { Resize(width, height); }
        void Resize(int width, int height) { w = width; h = height; px = new Color[w * h]; }
        public void SetPixel(int x, int y, Color color) { px[y * w + x] = color; loaded = null; }
        public void Apply() { }
        // Keeps the loaded PNG (its pixels are not decoded): EncodeToPNG gives it back until a pixel is set.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data loads in this stub; Unity's LoadImage also accepts JPG data.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            Resize(BE(data, 16), BE(data, 20));
            loaded = data;
            return true;
        }
        static int BE(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
        static void PutBE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        public byte[] EncodeToPNG()
        {
            if (loaded != null) return loaded;
            MemoryStream raw = new MemoryStream(), z = new MemoryStream(), png = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.Write(new byte[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            PutBE(ihdr, 0, (uint)w); PutBE(ihdr, 4, (uint)h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(MemoryStream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            PutBE(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            PutBE(b, b.Length - 4, ~crc);
            s.Write(b, 0, b.Length);
        }
    }
    public class RenderTexture : Texture { }
    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which renders the source into the destination
        /// texture.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }
    public sealed class MovieTexture : Texture
    {
        GameClock c = new GameClock();
        public float duration { get; set; } = 2f;
        public bool loop { get; set; }
        public bool isPlaying { get { if (c.running && !loop && c.now >= duration) c.Rewind(); return c.running; } }
        public void Play() { if (!isPlaying) c.Run(true); }
    }
    public sealed class WebCamTexture : Texture
    {
        static (int id, int x, int y)[] cards = new (int, int, int)[0];
        static readonly List<WebCamTexture> live = new List<WebCamTexture>();
        bool on;
        /// <summary>
        /// The requested size and frame rate are ignored, and the frame is always 640x480; Unity
        /// tries to match the requested size.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { w = 640; h = 480; }
        /// <summary>
        /// Devices come from the comma-separated LAB_CAMERAS environment variable here, not from
        /// the cameras attached to the machine as in Unity.
        /// </summary>
        public static WebCamDevice[] devices { get; set; } = Array.ConvertAll((Environment.GetEnvironmentVariable("LAB_CAMERAS") ?? "").Split(',',
            StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries), n => new WebCamDevice { name = n });
        public static void ShowCards(params (int id, int x, int y)[] shown) { cards = shown; }
        public static void Unplug() { foreach (var t in live) t.on = false; live.Clear(); }
        public bool isPlaying { get { return on; } }
        public bool didUpdateThisFrame { get { return on; } }
        public void Play() { if (!on) live.Add(this); on = true; }
        public void Stop() { on = false; live.Remove(this); }
        /// <summary>
        /// Instead of a camera image, this gives a dark-gray frame with one 40x40 square per shown
        /// card, with red set to the card id and green to 255.
        /// </summary>
        public Color32[] GetPixels32(Color32[] colors)
        {
            colors = colors ?? new Color32[w * h];
            Array.Fill(colors, new Color32(40, 40, 40, 255));
            foreach (var c in cards)
                for (int y = Math.Max(0, c.y - 20); y < Math.Min(h, c.y + 20); y++)
                    for (int x = Math.Max(0, c.x - 20); x < Math.Min(w, c.x + 20); x++) colors[y * w + x] = new Color32((byte)c.id, 255, 0, 255);
            return colors;
        }
    }
    public struct WebCamDevice
    {
        public string name { get; set; }
    }
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }
    public sealed class AudioSource : Behaviour
    {
        GameClock c = new GameClock();
        AudioClip cl;
        bool on;
        public AudioClip clip { get { return cl; } set { if (!ReferenceEquals(value, cl)) Stop(); cl = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get { return c.rate; } set { Check(); c.Rate(value); } }
        public bool loop { get; set; }
        void Check() { if (c.running && !loop && c.now >= cl.length) { on = false; c.Rewind(); } }
        public float time
        {
            get { Check(); float t = Math.Max(0, c.now); return loop && cl != null && cl.length > 0 ? t % cl.length : t; }
            set { c.Set(value); }
        }
        public bool isPlaying { get { Check(); return c.running; } }
        public void Play()
        {
            if (ReferenceEquals(cl, null)) return;
            if (on && !c.running) { c.Run(true); return; }
            on = true;
            c.Set(0);
            c.running = true;
            Engine.Show("audio " + gameObject.name + ": " + cl.name);
        }
        /// <summary>
        /// Both overloads do nothing here, while Unity plays the clip once alongside what the
        /// source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { on = false; c.Rewind(); }
        public void Pause() { Check(); if (c.running) c.Run(false); }
    }
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        Default = 0
    }
    public sealed class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip def;
        public AnimationClip clip { get { return def; } set { def = value; if (!ReferenceEquals(value, null) && Find(value.name) == null) AddClip(value, value.name); } }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { bool any = false; foreach (AnimationState s in states) any |= s.Tick(); return any; } }
        AnimationState Find(string name) { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                if (s == null) states.Add(s = new AnimationState(this, name, null, 1f));
                return s;
            }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s != null) states.Remove(s);
            states.Add(new AnimationState(this, newName, clip, clip.length));
        }
        public bool Play() { return !ReferenceEquals(def, null) && Play(def.name); }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            foreach (AnimationState o in states) if (o != s) o.c.Rewind();
            if (!s.Tick()) s.c.Run(true);
            return true;
        }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states) s.c.Rewind(); }
        /// <summary>
        /// Empty in this stub; Unity applies the animations' current state to the object at once.
        /// </summary>
        public void Sample() { }
        public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s == null ? null : s.clip; }
        public int GetClipCount() { return states.Count; }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
    }
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
    public sealed class AnimationState : TrackedReference
    {
        internal GameClock c = new GameClock();
        Animation anim;
        internal AnimationState(Animation anim, string name, AnimationClip clip, float length) { this.anim = anim; this.name = name; this.clip = clip; this.length = length; }
        internal bool Tick()
        {
            WrapMode m = anim.wrapMode;
            float t = c.now;
            if (c.running && m != WrapMode.Loop && m != WrapMode.PingPong && (c.rate > 0 && t >= length || c.rate < 0 && t <= 0)) c.Rewind();
            return c.running;
        }
        public AnimationClip clip { get; private set; }
        public float time { get { Tick(); return c.now; } set { c.Set(value); } }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        public float speed { get { return c.rate; } set { Tick(); c.Rate(value); } }
        public float length { get; private set; }
        public string name { get; private set; }
    }
    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        /// <summary>
        /// Fixed at 30 in this stub; Unity gives the frame rate the clip was made with.
        /// </summary>
        public float frameRate { get { return 30f; } }
    }
    public struct AnimatorStateInfo
    {
        float t;
        internal AnimatorStateInfo(float t) { this.t = t; }
        public float normalizedTime { get { return t; } }
        /// <summary>
        /// Only the empty tag matches here, whatever the state; Unity compares with the tag set on
        /// the current state.
        /// </summary>
        public bool IsTag(string tag) { return tag == ""; }
    }
    public sealed class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        GameClock c = new GameClock { running = true, stamp = Time.time };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(c.now); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int i; return ints.TryGetValue(name, out i) ? i : 0; }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }
    public sealed class ParticleSystem : Component
    {
        public void Stop() { }
        public float startSize { get; set; }
        public float startSpeed { get; set; }
        public float startLifetime { get; set; }
    }
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
    }
    public sealed class Camera : Behaviour
    {
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> l = new List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled) l.Add(c);
                return l.ToArray();
            }
        }
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                foreach (Camera c in all) if (c.tag == "MainCamera") return c;
                return all.Length > 0 ? all[0] : null;
            }
        }
        /// <summary>
        /// Both return the position unchanged in this stub, unlike Unity, which converts between
        /// screen and world space through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class MeshCollider : Collider { }
    public class Collision
    {
        /// <summary>
        /// Always null here because nothing sets it; Unity gives the collider that was hit.
        /// </summary>
        public Collider collider { get; }
    }
    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }
    public enum RigidbodyConstraints
    {
        FreezeAll = 126
    }
    public sealed class WWW : IYieldWait
    {
        internal static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
        volatile bool done;
        string err;
        byte[] data;
        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form) { Task.Run(() => Fetch(url, form)); }
        void Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://")) data = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                {
                    HttpResponseMessage r = form == null ? http.GetAsync(url).Result : http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                    data = r.Content.ReadAsByteArrayAsync().Result;
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.GetBaseException().Message; }
            done = true;
        }
        bool IYieldWait.keepWaiting { get { return !done; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public WWWForm() { }
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
