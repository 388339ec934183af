/*
 * Merges every child mesh into one mesh on this object at start and hides the original parts. Each
 * part is baked with its world matrix, so the merged mesh lines up only while this object sits at
 * the origin with no rotation or scale.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshScript : MonoBehaviour
{
    void Start()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        for (int i = 0; i < meshFilters.Length; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.SetActive(false);
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // This object's own MeshFilter is among those found and was deactivated in the loop, so it
        // is switched back on here.
        transform.gameObject.SetActive(true);
    }
}
