/*
 * At start, sets active renderers' material render queues under this object to their shader's
 * queue plus offset.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public int offset;
    
    void Start ()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            // Shader queue 3000 with offset 5 gives 3005.
            rend.material.renderQueue = rend.material.shader.renderQueue + offset;
        }
    }
}
