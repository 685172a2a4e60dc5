// Stand-in for the Unity engine (UnityEngine): rendering, audio, animation, physics and web components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; }
        public Material material { get; set; }
        public Material sharedMaterial { get { throw null; } }
        public Material[] materials { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { throw null; } }
    }
    public sealed class Mesh : Object
    {
        public Mesh() { }
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void Clear() { }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }
    public class Material : Object
    {
        public Material(Material source) { }
        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetColor(string propertyName, Color color) { }
        public Color GetColor(string propertyName) { throw null; }
        public void SetFloat(string propertyName, float value) { }
        public float GetFloat(string propertyName) { throw null; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
        public bool HasProperty(string propertyName) { throw null; }
    }
    public sealed class Shader : Object
    {
        public static Shader Find(string name) { throw null; }
    }
    public class Texture : Object
    {
        public int width { get { throw null; } }
        public int height { get { throw null; } }
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
        public bool LoadImage(byte[] data) { throw null; }
        public byte[] EncodeToPNG() { throw null; }
    }
    public class RenderTexture : Texture { }
    public sealed class MovieTexture : Texture
    {
        public void Play() { }
        public bool isPlaying { get { throw null; } }
        public bool loop { get; set; }
    }
    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { }
        public bool didUpdateThisFrame { get { throw null; } }
        public Color32[] GetPixels32(Color32[] colors) { throw null; }
        public static WebCamDevice[] devices { get { throw null; } }
        public bool isPlaying { get { throw null; } }
        public void Play() { }
        public void Stop() { }
    }
    public struct WebCamDevice
    {
        public string name { get { throw null; } }
    }
    public sealed class AudioClip : Object
    {
        public float length { get { throw null; } }
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public float time { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { throw null; } }
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
    }
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        Default = 0
    }
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { throw null; } }
        public AnimationState this[string name] { get { throw null; } }
        public bool Play() { throw null; }
        public bool Play(string animation) { throw null; }
        public void CrossFade(string animation, float fadeLength) { }
        public void Stop() { }
        public void Sample() { }
        public AnimationClip GetClip(string name) { throw null; }
        public int GetClipCount() { throw null; }
        public IEnumerator GetEnumerator() { throw null; }
    }
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { throw null; }
        public static bool operator ==(TrackedReference x, TrackedReference y) { throw null; }
        public static bool operator !=(TrackedReference x, TrackedReference y) { throw null; }
        public override bool Equals(object o) { throw null; }
        public override int GetHashCode() { throw null; }
    }
    public sealed class AnimationState : TrackedReference
    {
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; }
        public float length { get { throw null; } }
        public string name { get { throw null; } }
    }
    public sealed class AnimationClip : Object
    {
        public float length { get { throw null; } }
        public float frameRate { get { throw null; } }
    }
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get { throw null; } }
        public bool IsTag(string tag) { throw null; }
    }
    public sealed class Animator : Behaviour
    {
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { throw null; }
        public void SetFloat(string name, float value) { }
        public float GetFloat(string name) { throw null; }
        public void SetInteger(string name, int value) { }
        public int GetInteger(string name) { throw null; }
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
        public static Camera[] allCameras { get { throw null; } }
        public float orthographicSize { get; set; }
        public float aspect { get { throw null; } }
        public static Camera main { get { throw null; } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { throw null; }
        public Vector3 WorldToScreenPoint(Vector3 position) { throw null; }
    }
    public class Collider : Component
    {
        public bool enabled { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }
    public class MeshCollider : Collider { }
    public class Collision
    {
        public Collider collider { get { throw null; } }
    }
    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }
    public enum RigidbodyConstraints
    {
        FreezeAll = 126
    }
    public sealed class TextMesh : Component { }
    public sealed class WWW
    {
        public WWW(string url) { }
        public WWW(string url, WWWForm form) { }
        public string error { get { throw null; } }
        public string text { get { throw null; } }
    }
    public sealed class WWWForm
    {
        public WWWForm() { }
        public void AddField(string fieldName, string value) { }
    }
}
