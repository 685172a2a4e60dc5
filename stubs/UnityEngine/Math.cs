// Stand-in for the Unity engine (UnityEngine): the math types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { }
        public static Vector2 zero { get { throw null; } }
        public static float Distance(Vector2 a, Vector2 b) { throw null; }
        public static bool operator ==(Vector2 a, Vector2 b) { throw null; }
        public static bool operator !=(Vector2 a, Vector2 b) { throw null; }
        public static implicit operator Vector2(Vector3 v) { throw null; }
        public override bool Equals(object other) { throw null; }
        public override int GetHashCode() { throw null; }
    }
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { }
        public static Vector3 zero { get { throw null; } }
        public static Vector3 one { get { throw null; } }
        public static Vector3 up { get { throw null; } }
        public static Vector3 right { get { throw null; } }
        public static Vector3 forward { get { throw null; } }
        public static float Distance(Vector3 a, Vector3 b) { throw null; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw null; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { throw null; }
        public static Vector3 operator -(Vector3 a, Vector3 b) { throw null; }
        public static Vector3 operator *(Vector3 a, float d) { throw null; }
    }
    public struct Vector4
    {
        public static implicit operator Vector3(Vector4 v) { throw null; }
    }
    public struct Quaternion
    {
        public float x, y, z, w;
        public Vector3 eulerAngles { get { throw null; } }
        public static Quaternion Euler(float x, float y, float z) { throw null; }
        public static Quaternion Euler(Vector3 euler) { throw null; }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { throw null; }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { throw null; }
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) { throw null; }
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { throw null; }
    }
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { }
        public static Color white { get { throw null; } }
        public static Color black { get { throw null; } }
        public static Color gray { get { throw null; } }
        public static Color Lerp(Color a, Color b, float t) { throw null; }
    }
    public struct Color32
    {
        public byte r, g, b;
    }
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
        public float x { get { throw null; } }
        public float y { get { throw null; } }
        public float width { get { throw null; } }
        public float height { get { throw null; } }
    }
    public struct Matrix4x4
    {
        public static Matrix4x4 zero { get { throw null; } }
        public Vector4 GetColumn(int index) { throw null; }
        public float this[int index] { get { throw null; } set { } }
        public float this[int row, int column] { get { throw null; } }
        public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs) { throw null; }
        public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs) { throw null; }
        public override bool Equals(object other) { throw null; }
        public override int GetHashCode() { throw null; }
    }
    public struct Bounds { }
    public struct Mathf
    {
        public static float Sqrt(float f) { throw null; }
        public static float Abs(float f) { throw null; }
        public static float Max(float a, float b) { throw null; }
        public static float Floor(float f) { throw null; }
        public static float Round(float f) { throw null; }
        public static int CeilToInt(float f) { throw null; }
        public static int FloorToInt(float f) { throw null; }
        public static int RoundToInt(float f) { throw null; }
        public static float Sign(float f) { throw null; }
        public static float Clamp(float value, float min, float max) { throw null; }
        public static float Lerp(float a, float b, float t) { throw null; }
    }
    public struct Keyframe
    {
        public float time { get { throw null; } }
    }
    public class AnimationCurve
    {
        public Keyframe[] keys { get { throw null; } }
        public float Evaluate(float time) { throw null; }
    }
    public sealed class Random
    {
        public static int Range(int min, int max) { throw null; }
    }
}
