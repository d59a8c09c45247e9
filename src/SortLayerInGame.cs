/*
 * At Start, applies the inspector's sorting layer name and order to this object's renderer.
 * Because later checks overwrite earlier ones, a ParticleRenderer wins over a ParticleSystem,
 * which wins over a MeshRenderer; with none of them, the renderer stays null and the assignment
 * throws.
 */
using UnityEngine;

public class SortLayerInGame : MonoBehaviour
{
    public int sort;
    public string nameLayer;
    private Renderer renderer=null;

    void Start()
    {
        if (this.gameObject.GetComponent<MeshRenderer>()!=null) {
            renderer = this.gameObject.GetComponent<MeshRenderer>().renderer;
        }
        if (this.gameObject.GetComponent<ParticleSystem>() != null)
        {
            renderer = this.gameObject.GetComponent<ParticleSystem>().renderer;
        }
        if (this.gameObject.GetComponent<ParticleRenderer>() != null)
        {
            renderer = this.gameObject.GetComponent<ParticleRenderer>().renderer;
        }

        renderer.sortingLayerName=(nameLayer);
        renderer.sortingOrder=(sort);
    }

    void Update()
    {

    }

}
