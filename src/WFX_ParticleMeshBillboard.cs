/*
 * Turns the mesh of its particle renderer to face the rendering camera. Awake swaps in a private
 * copy of the mesh and keeps its original vertices. Before each render, those vertices are rotated
 * by the camera orientation and then by the inverse of the object's rotation.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3[] rvertices;

    void Awake()
    {
        // The copy means vertex edits below change only this renderer's mesh.
        mesh = Object.Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        GetComponent<ParticleSystemRenderer>().mesh = mesh;
        vertices = new Vector3[mesh.vertices.Length];
        for (int i=0; i<vertices.Length; i++)
        {
            vertices[i] = mesh.vertices[i];
        }
        rvertices = new Vector3[vertices.Length];
    }

    void OnWillRenderObject()
    {
        if (mesh == null || Camera.current == null) return;
           
        Quaternion cameraRotation = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion worldRotation = Quaternion.Inverse(transform.rotation);
        for (int i = 0; i < rvertices.Length; i++)
        {
            rvertices[i] = cameraRotation * vertices[i];
            rvertices[i] = worldRotation * rvertices[i];
        }
        mesh.vertices = rvertices;
    }
}
