/*
 * Contract exposing a Mesh and its MeshFilter, with a Build method taking a full-build flag.
 */
using UnityEngine;

namespace Ferr
{
	public interface IProceduralMesh
	{
		Mesh MeshData { get; }

		MeshFilter MeshFilter { get; }

		void Build(bool aFullBuild);
	}
}
