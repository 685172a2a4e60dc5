/*
 * Static helpers that outline a box, a rectangle or a point marker as line segments through
 * Debug.DrawLine. DrawRect with a Rect converts its corner-based bounds to a center and size and
 * passes them to the Vector3 overload.
 */
using UnityEngine;

public class DebugX : MonoBehaviour
{
	public static void DrawCube(Vector3 pos, Color col, Vector3 scale)
	{
		// These are half-extents, so scale (2,2,2) at the origin puts the eight corners at plus or
		// minus 1 on each axis.
		Vector3 p = scale * 0.5f;
		Vector3[] q = new Vector3[]
		{
			pos + new Vector3(p.x, p.y, p.z),
			pos + new Vector3(-p.x, p.y, p.z),
			pos + new Vector3(-p.x, -p.y, p.z),
			pos + new Vector3(p.x, -p.y, p.z),
			pos + new Vector3(p.x, p.y, -p.z),
			pos + new Vector3(-p.x, p.y, -p.z),
			pos + new Vector3(-p.x, -p.y, -p.z),
			pos + new Vector3(p.x, -p.y, -p.z)
		};
		// Four lines close the +z face, four close the -z face, and four join the matching corners
		// of both faces.
		Debug.DrawLine(q[0], q[1], col);
		Debug.DrawLine(q[1], q[2], col);
		Debug.DrawLine(q[2], q[3], col);
		Debug.DrawLine(q[3], q[0], col);
		Debug.DrawLine(q[4], q[5], col);
		Debug.DrawLine(q[5], q[6], col);
		Debug.DrawLine(q[6], q[7], col);
		Debug.DrawLine(q[7], q[4], col);
		Debug.DrawLine(q[0], q[4], col);
		Debug.DrawLine(q[1], q[5], col);
		Debug.DrawLine(q[2], q[6], col);
		Debug.DrawLine(q[3], q[7], col);
	}

	public static void DrawRect(Rect rect, Color col)
	{
		// A Rect is given by its corner, so x 0, y 0, width 4, height 2 gives center (2,1,0) and
		// scale (4,2,0).
		Vector3 pos = new Vector3(rect.x + rect.width / 2f, rect.y + rect.height / 2f, 0f);
		Vector3 scale = new Vector3(rect.width, rect.height, 0f);
		DebugX.DrawRect(pos, col, scale);
	}

	public static void DrawRect(Vector3 pos, Color col, Vector3 scale)
	{
		// All four corners share the offset p.z, so scale.z shifts the outline along z instead of
		// giving it depth.
		Vector3 p = scale * 0.5f;
		Vector3[] q = new Vector3[]
		{
			pos + new Vector3(p.x, p.y, p.z),
			pos + new Vector3(-p.x, p.y, p.z),
			pos + new Vector3(-p.x, -p.y, p.z),
			pos + new Vector3(p.x, -p.y, p.z)
		};
		Debug.DrawLine(q[0], q[1], col);
		Debug.DrawLine(q[1], q[2], col);
		Debug.DrawLine(q[2], q[3], col);
		Debug.DrawLine(q[3], q[0], col);
	}

	public static void DrawPoint(Vector3 pos, Color col, float scale)
	{
		Vector3[] pts = new Vector3[]
		{
			pos + Vector3.up * scale,
			pos - Vector3.up * scale,
			pos + Vector3.right * scale,
			pos - Vector3.right * scale,
			pos + Vector3.forward * scale,
			pos - Vector3.forward * scale
		};
		// Three axis lines pass through pos, then twelve lines join the six tips into an
		// octahedron of radius scale.
		Debug.DrawLine(pts[0], pts[1], col);
		Debug.DrawLine(pts[2], pts[3], col);
		Debug.DrawLine(pts[4], pts[5], col);
		Debug.DrawLine(pts[0], pts[2], col);
		Debug.DrawLine(pts[0], pts[3], col);
		Debug.DrawLine(pts[0], pts[4], col);
		Debug.DrawLine(pts[0], pts[5], col);
		Debug.DrawLine(pts[1], pts[2], col);
		Debug.DrawLine(pts[1], pts[3], col);
		Debug.DrawLine(pts[1], pts[4], col);
		Debug.DrawLine(pts[1], pts[5], col);
		Debug.DrawLine(pts[4], pts[2], col);
		Debug.DrawLine(pts[4], pts[3], col);
		Debug.DrawLine(pts[5], pts[2], col);
		Debug.DrawLine(pts[5], pts[3], col);
	}
}
