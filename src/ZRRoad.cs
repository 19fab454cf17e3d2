/*
 * Drapes the road mesh over the object named Terrain once at start, lifting each vertex height
 * above the ground.
 */
using UnityEngine;

public class ZRRoad : MonoBehaviour
{
    public float height = 0.05f;

    void Start()
    {
        var filter = GetComponent<MeshFilter>();
        if (filter != null)
        {
            var verts = new Vector3[filter.mesh.vertexCount];
            for (int i = 0; i < verts.Length; i++)
            {
                verts[i] = filter.mesh.vertices[i];
                // Each vertex casts 50 units down from its world position and takes the first
                // Terrain hit in the returned array; other hits are skipped.
                var hits = Physics.RaycastAll(transform.TransformPoint(verts[i]), Vector3.down, 50);
                for (int h = 0; h < hits.Length; h++)
                {
                    if (hits[h].collider.gameObject.name == "Terrain")
                    {
                        verts[i] = transform.InverseTransformPoint(hits[h].point + Vector3.up * height);
                        break;
                    }
                }
                // The upward cast runs only when the downward cast hit nothing at all, so a vertex
                // over colliders other than Terrain keeps its place.
                if (hits.Length == 0)
                {
                    hits = Physics.RaycastAll(transform.TransformPoint(verts[i]), Vector3.up, 50);
                    for (int h = 0; h < hits.Length; h++)
                    {
                        if (hits[h].collider.gameObject.name == "Terrain")
                        {
                            verts[i] = transform.InverseTransformPoint(hits[h].point + Vector3.up * height);
                            break;
                        }
                    }
                }
            }
            filter.mesh.vertices = verts;
        }
    }

    void Update()
    {

    }
}
