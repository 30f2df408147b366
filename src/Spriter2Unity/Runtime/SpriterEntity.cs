/*
 * Holds one material and, on request, assigns it to every SpriteRenderer below this object,
 * inactive ones included.
 */
using UnityEngine;

namespace Spriter2Unity.Runtime
{
    public class SpriterEntity : MonoBehaviour
    {
        public Material SpriteMaterial;

        public void ApplyMaterial()
        {
            SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.material = SpriteMaterial;
            }
        }
    }
}
