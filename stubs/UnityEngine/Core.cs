// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop and the engine services.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static void Destroy(Object obj) { }
        public static void DestroyImmediate(Object obj) { }
        public static void DontDestroyOnLoad(Object target) { }
        public static Object FindObjectOfType(Type type) { throw null; }
        public static T FindObjectOfType<T>() where T : Object { throw null; }
        public static Object[] FindObjectsOfType(Type type) { throw null; }
        public static T[] FindObjectsOfType<T>() where T : Object { throw null; }
        public static Object Instantiate(Object original) { throw null; }
        public static T Instantiate<T>(T original) where T : Object { throw null; }
        public static implicit operator bool(Object exists) { throw null; }
        public static bool operator ==(Object x, Object y) { throw null; }
        public static bool operator !=(Object x, Object y) { throw null; }
        public override bool Equals(object other) { throw null; }
        public override int GetHashCode() { throw null; }
    }
    public class Component : Object
    {
        public GameObject gameObject { get { throw null; } }
        public Transform transform { get { throw null; } }
        public string tag { get { throw null; } }
        public Renderer renderer { get { throw null; } }
        public Camera camera { get { throw null; } }
        public Animation animation { get { throw null; } }
        public Collider collider { get { throw null; } }
        public T GetComponent<T>() { throw null; }
        public Component GetComponent(Type type) { throw null; }
        public Component GetComponent(string type) { throw null; }
        public T GetComponentInChildren<T>() { throw null; }
        public Component GetComponentInChildren(Type t) { throw null; }
        public T[] GetComponentsInChildren<T>() { throw null; }
        public Component[] GetComponentsInChildren(Type t) { throw null; }
        public T[] GetComponents<T>() { throw null; }
        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
    }
    public class Behaviour : Component
    {
        public bool enabled { get; set; }
    }
    public class Coroutine { }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { }
    }
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { throw null; }
        public Coroutine StartCoroutine(string methodName) { throw null; }
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { }
        public static void print(object message) { }
    }
    public sealed class GameObject : Object
    {
        public GameObject() { }
        public Transform transform { get { throw null; } }
        public GameObject gameObject { get { throw null; } }
        public bool activeSelf { get { throw null; } }
        public bool activeInHierarchy { get { throw null; } }
        public Renderer renderer { get { throw null; } }
        public Animation animation { get { throw null; } }
        public void SetActive(bool value) { }
        public T GetComponent<T>() { throw null; }
        public Component GetComponent(Type type) { throw null; }
        public Component GetComponent(string type) { throw null; }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { throw null; }
        public Component[] GetComponentsInChildren(Type type) { throw null; }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { throw null; }
        public Component[] GetComponents(Type type) { throw null; }
        public Component AddComponent(Type componentType) { throw null; }
        public T AddComponent<T>() where T : Component { throw null; }
        public static GameObject Find(string name) { throw null; }
        public static GameObject FindGameObjectWithTag(string tag) { throw null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { throw null; }
    }
    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 lossyScale { get { throw null; } }
        public Transform parent { get; set; }
        public Transform root { get { throw null; } }
        public int childCount { get { throw null; } }
        public Transform FindChild(string name) { throw null; }
        public Transform GetChild(int index) { throw null; }
        public void LookAt(Transform target) { }
    }
}

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public string text { get { throw null; } }
    }

    // Attributes
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public enum LogType
    {
    }
    public sealed class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
        public static void LogWarning(object message) { }
        public static void LogWarning(object message, Object context) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
    public sealed class AsyncOperation : YieldInstruction { }
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static string loadedLevelName { get { throw null; } }
        public static bool isEditor { get { throw null; } }
        public static bool isPlaying { get { throw null; } }
        public static string persistentDataPath { get { throw null; } }
        public static AsyncOperation LoadLevelAsync(string levelName) { throw null; }
        public static void Quit() { }
        public static void OpenURL(string url) { }
        public static void RegisterLogCallback(LogCallback handler) { }
    }
    public sealed class Time
    {
        public static float time { get { throw null; } }
        public static float deltaTime { get { throw null; } }
        public static float timeScale { get; set; }
        public static float realtimeSinceStartup { get { throw null; } }
    }
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Backslash = 92,
        A = 97,
        C,
        D,
        E,
        G,
        I,
        M,
        N,
        O,
        Q,
        S,
        T,
        U,
        V,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10
    }
    public sealed class Input
    {
        public static bool GetKey(KeyCode key) { throw null; }
        public static bool GetKeyDown(KeyCode key) { throw null; }
        public static bool GetMouseButton(int button) { throw null; }
        public static bool GetMouseButtonDown(int button) { throw null; }
        public static Vector3 mousePosition { get { throw null; } }
        public static bool anyKeyDown { get { throw null; } }
        public static void PressKey(KeyCode key) { }
        public static void ReleaseKey(KeyCode key) { }
        public static void SetMouseButton(int button, bool down) { }
        public static void SetMousePosition(Vector3 position) { }
    }
    public struct Resolution
    {
        public int width { get { throw null; } }
        public int height { get { throw null; } }
    }
    public sealed class Screen
    {
        public static int width { get { throw null; } }
        public static int height { get { throw null; } }
        public static bool fullScreen { get { throw null; } }
        public static Resolution[] resolutions { get { throw null; } }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }
    public sealed class PlayerPrefs
    {
        public static int GetInt(string key) { throw null; }
        public static void SetInt(string key, int value) { }
        public static string GetString(string key) { throw null; }
        public static string GetString(string key, string defaultValue) { throw null; }
        public static void SetString(string key, string value) { }
        public static bool HasKey(string key) { throw null; }
    }
    public sealed class Resources
    {
        public static Object Load(string path) { throw null; }
    }
    public enum ScaleMode
    {
        ScaleToFit = 2
    }
    public sealed class Event
    {
        public static Event KeyboardEvent(string key) { throw null; }
    }
    public class GUI
    {
        public static bool Button(Rect position, string text) { throw null; }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }
}
