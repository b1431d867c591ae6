using UnityEngine;

public static class Utilities
{
    public static bool IsInLayerMask(GameObject obj, LayerMask mask)
    {
        return (mask.value & (1 << obj.layer)) != 0;
    }

    /// <summary>
    /// Puts the object and everything below it on the layer.
    /// </summary>
    public static void AssignHierarchyLayer(GameObject obj, int layer)
    {
        obj.layer = layer;

        foreach (Transform child in obj.transform)
        {
            AssignHierarchyLayer(child.gameObject, layer);
        }
    }
}
