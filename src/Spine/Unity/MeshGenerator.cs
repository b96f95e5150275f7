/*
 * Buffers that mesh delegates receive by value, so handlers share the arrays but changes to
 * vertexCount stay local to the handler.
 */
using UnityEngine;

namespace Spine.Unity
{
  public struct MeshGeneratorBuffers
  {
    public int vertexCount;
    public Vector3[] vertexBuffer;
    public Vector2[] uvBuffer;
    public Color32[] colorBuffer;

    public MeshGenerator meshGenerator;
  }

  public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);
}
