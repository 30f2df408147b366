/*
 * Caches the SpriteRenderer on start, in edit and play mode, and removes itself when the object
 * has none.
 */
using UnityEngine;

namespace Spriter2Unity.Runtime
{
    [ExecuteInEditMode]
public class SortingOrderUpdate : MonoBehaviour
{
    public float SortingOrder;

    private Renderer cachedRenderer;

    private void Start()
    { 
        cachedRenderer = GetComponent<SpriteRenderer>();	
        if (!cachedRenderer)
            Destroy(this); 
    }
}
}
