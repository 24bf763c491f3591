/*
 * Counts the distinct edges of this object's mesh and logs the count at start. Each triangle adds
 * its three edges to a hash set as endpoint-ordered pairs, so an edge shared by neighbouring
 * triangles, or by vertices at the same position, is counted once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class CountMesh : MonoBehaviour
{

    public struct Edge
    {
        public Vector3 v1;
        public Vector3 v2;


        public Edge (Vector3 v1, Vector3 v2)
        {
            // Orders the endpoints by x, then y, then z, so Edge(a,b) and Edge(b,a) hold the same
            // fields and compare equal in the set.
            if (v1.x < v2.x || (v1.x == v2.x && (v1.y < v2.y || (v1.y == v2.y && v1.z <= v2.z))))
            {
                this.v1 = v1;
                this.v2 = v2;
            }
            else
            {
                this.v1 = v2;
                this.v2 = v1;
            }
        }

    }


    void Start ()
    {
        Mesh mesh = GetComponent<MeshFilter> ().mesh;
        Edge[] edges = GetMeshEdges (mesh);
        Debug.Log (edges.Length);
    }

    Edge[] GetMeshEdges (Mesh mesh)
    {
        HashSet<Edge> edges = new HashSet<Edge> ();

        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            Vector3 p0 = mesh.vertices [mesh.triangles [i + 0]];
            Vector3 p1 = mesh.vertices [mesh.triangles [i + 1]];
            Vector3 p2 = mesh.vertices [mesh.triangles [i + 2]];

            edges.Add (new Edge (p0, p1));
            edges.Add (new Edge (p0, p2));
            edges.Add (new Edge (p1, p2));
        }

        return edges.ToArray ();
    }
}
