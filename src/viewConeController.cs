/*
 * Builds a flat view-cone mesh once in Start and gives it to this object's MeshFilter. Its 15
 * vertices form a narrow base near the origin, a curved edge close by (10–14) and a rounded far
 * edge near distancia (1–8). Thirteen triangles join the near curve to the far edge.
 */
using UnityEngine;

public class ViewConeController : MonoBehaviour {
	private MeshFilter _meshFilter;
	private Mesh _mesh;
	private Vector3[] vertices;
	private int[] tri;
	private Vector3[] normals;
	private Vector2[] uv;
	public float width = 10;
	public float height = 10;
	public float distancia = 10;

	// Use this for initialization
	void Start () {
		_meshFilter = GetComponent<MeshFilter>();
		_mesh = new Mesh();
		_meshFilter.mesh = _mesh;

		// Only distancia shapes the mesh; the far edge is placed at x = distancia to distancia +
		// 0.8. Changing distancia after Start has no effect, because the mesh is built only once.
		vertices = new Vector3[]{new Vector3( 0,  .75f , 0 ),
			new Vector3( distancia,  5f , 0 ),
			new Vector3( distancia + 0.5f, 2.5f, 0 ),
			new Vector3( distancia + 0.7f, 1f, 0 ),
			new Vector3( distancia + 0.8f, 0.5f, 0 ),
			new Vector3( distancia + 0.8f, -0.5f, 0 ),
			new Vector3( distancia + 0.7f, -1f, 0 ),
			new Vector3( distancia + 0.5f, -2.5f, 0 ),
			new Vector3( distancia, -5f, 0 ),
			new Vector3( 0,  -.75f, 0 ),

			new Vector3( 0.15f, -0.5f, 0 ),
			new Vector3( 0.20f, -0.25f, 0 ),
			new Vector3( 0.21f, 0f, 0 ),
			new Vector3( 0.20f, 0.25f, 0 ),
			new Vector3( 0.15f, 0.5f, 0 )};
		tri = new int[]{
			0, 1, 2,
			2, 14, 0,
			14, 2, 3,
			3, 13, 14,
			13, 3, 4,
			4, 12, 13,
			12, 4, 5,
			5, 11, 12,
			11, 5, 6,
			6, 10, 11,
			10, 6, 7,
			7, 9, 10,
			9, 7, 8};
		// Every normal faces -Z, so the mesh is lit as a plane facing a camera looking down +Z.
		normals = new Vector3[15];
		normals[0] = -Vector3.forward;
		normals[1] = -Vector3.forward;
		normals[2] = -Vector3.forward;
		normals[3] = -Vector3.forward;
		normals[4] = -Vector3.forward;
		normals[5] = -Vector3.forward;
		normals[6] = -Vector3.forward;
		normals[7] = -Vector3.forward;
		normals[8] = -Vector3.forward;
		normals[9] = -Vector3.forward;
		normals[10] = -Vector3.forward;
		normals[11] = -Vector3.forward;
		normals[12] = -Vector3.forward;
		normals[13] = -Vector3.forward;
		normals[14] = -Vector3.forward;
		// Every vertex gets UV (1,1), so the whole cone samples one point of the texture.
		uv = new Vector2[15];
		uv[0] = new Vector2( 1, 1);
		uv[1] = new Vector2( 1, 1);
		uv[2] = new Vector2( 1, 1);
		uv[3] = new Vector2( 1, 1);
		uv[4] = new Vector2( 1, 1);
		uv[5] = new Vector2( 1, 1);
		uv[6] = new Vector2( 1, 1);
		uv[7] = new Vector2( 1, 1);
		uv[8] = new Vector2( 1, 1);
		uv[9] = new Vector2( 1, 1);
		uv[10] = new Vector2( 1, 1);
		uv[11] = new Vector2( 1, 1);
		uv[12] = new Vector2( 1, 1);
		uv[13] = new Vector2( 1, 1);
		uv[14] = new Vector2( 1, 1);

		_mesh.vertices = vertices;
		_mesh.triangles = tri;
		_mesh.normals = normals;
		_mesh.uv = uv;
	}

	// Update is called once per frame
	void Update () {
	}
}
