/*
 * On each enable, including in edit mode, gives the renderer a random material from the list. The
 * integer Range never returns materials.Length.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomMat : MonoBehaviour
{
    public Material[] materials;
    public Renderer _renderer;

    private void OnEnable()
    {
        int r = Random.Range(0, materials.Length);
        _renderer.material = materials[r];
    }
}
