/*
 * Spawns copies of a prefab at random points inside a sphere, parents them under this object, and
 * gives each copy a random colour through one reused property block.
 */
using UnityEngine;

public class GPUInstancingTest : MonoBehaviour
{

    public Transform prefab;

    public int instances = 5000;

    public float radius = 50f;

    void Start()
    {
        // The same block is reused for every copy; its colour is replaced on each pass before
        // being applied.
        MaterialPropertyBlock properties = new MaterialPropertyBlock();

        for (int i = 0; i < instances; i++)
        {
            Transform t = Instantiate(prefab);
            // This is set before parenting, while it still equals the world position, and
            // SetParent keeps world position by default, so copies sit within radius of the world
            // origin, not of this object.
            t.localPosition = Random.insideUnitSphere * radius;
            t.SetParent(transform);

            properties.SetColor("_Color", new Color(Random.value, Random.value, Random.value));

            // Apply to the root, or to its children when the root has no renderer
            MeshRenderer mr = t.GetComponent<MeshRenderer>();

            if (mr)
            {
                mr.SetPropertyBlock(properties);
            }
            else
            {
                for (int j = 0; j < t.childCount; j++)
                {
                    mr = t.GetChild(j).GetComponent<MeshRenderer>();
                    if (mr)
                    {
                        mr.SetPropertyBlock(properties);
                    }
                }
            }

        }
    }
}
