/*
 * On Start, writes a tetrahedron with a unit-edge base into the MeshFilter's shared mesh, creating
 * a mesh if there is none. When sharedVertices is true, four vertices serve all faces, with one UV
 * each. Otherwise, each face gets its own three vertices and maps to its own part of a triangular
 * UV layout.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
public class TetrahedronUV : MonoBehaviour
{
	public bool sharedVertices = false;

	public TetrahedronUV() {}

	public void Rebuild()
	{
		MeshFilter filter = GetComponent<MeshFilter>();

		if(filter == null)
			return;

		Vector3 v0 = new Vector3(0,  0, 0);
		Vector3 v1 = new Vector3(1,  0, 0);
		// v0, v1 and v2 form an equilateral base in the y = 0 plane, with height sqrt(3/4), about
		// 0.866. v3 sits above the base's centroid.
		Vector3 v2 = new Vector3(0.5f, 0, Mathf.Sqrt(3.0f/4.0f));
		Vector3 v3 = new Vector3(0.5f, Mathf.Sqrt(3.0f/4.0f), Mathf.Sqrt(3.0f/4.0f)/3.0f);

		Mesh mesh = filter.sharedMesh;
		if (mesh == null) {
			// The new mesh is assigned through mesh and then read back through sharedMesh.
			filter.mesh = new Mesh();
			mesh = filter.sharedMesh;
		}
		// Clearing first lets vertex arrays of a different length be assigned.
		mesh.Clear();

		if(sharedVertices)
		{
			mesh.vertices = new Vector3[4]
			{    
				v0, v1, v2, v3
			};

			mesh.triangles = new int[12]
			{
				0,1,2,
				0,2,3,
				2,1,3,
				0,3,1
			};

			mesh.uv = new Vector2[4]
			{
				new Vector2(0, 0),
				new Vector2(1, 0),
				new Vector2(0, 1),
				new Vector2(1, 1)
			};
		}
		else
		{
			mesh.vertices = new Vector3[12]
			{    
				v0, v1, v2,
				v0, v2, v3,
				v2, v1, v3,
				v0, v3, v1
			};

			mesh.triangles = new int[12]
			{
				0,1,2,
				3,4,5,
				6,7,8,
				9,10,11
			};

			// Corners and edge midpoints of a side-1 equilateral triangle in UV space; each face
			// uses one of its four sub-triangles.
			Vector2 a0 = new Vector2(0, 0);
			Vector2 a1 = new Vector2(1/2.0f, 0);
			Vector2 a2 = new Vector2(1/4.0f, Mathf.Sqrt(3.0f/4.0f)/2.0f);
			Vector2 a3 = new Vector2(3/4.0f, Mathf.Sqrt(3.0f/4.0f)/2.0f);
			Vector2 a4 = new Vector2(1/2.0f, Mathf.Sqrt(3.0f/4.0f));
			Vector2 a5 = new Vector2(1, 0);

			mesh.uv = new Vector2[]
			{    
				a2, a1, a3,
				a2, a3, a4,
				a2, a1, a0,
				a1, a3, a5
			};
		}

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	}

	// Use this for initialization
	void Start ()
	{
		Rebuild();
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
