/*
 * Defines a delegate that receives the generator's buffers, plus the buffers struct itself: a
 * vertex count, position, UV and color arrays, and the owning generator.
 */
using UnityEngine;

namespace Spine.Unity {
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);

	/// <summary>
	/// This contains buffers used temporarily during a <see cref="MeshGenerator.GenerateMesh"/>
	/// call. </summary>	
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		public MeshGenerator meshGenerator;
	}
}
