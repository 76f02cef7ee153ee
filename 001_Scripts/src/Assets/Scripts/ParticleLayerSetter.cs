/*
 * Puts this object's renderer on a named sorting layer and order at Start, with setters to change
 * either later.
 */
namespace draranor
{
    using UnityEngine;

    public class ParticleLayerSetter : MonoBehaviour
    {
        [SerializeField]
        int orderInLayer;

        [SerializeField]
        string layerName = "GUI";

        // Use this for initialization
        void Start()
        {
            renderer.sortingLayerName = layerName;
            renderer.sortingOrder = orderInLayer;
        }

        public void setLayerName(string name)
        {
            // Only the renderer changes here; layerName keeps its value, unlike setLayerOrder,
            // which also stores the order.
            renderer.sortingLayerName = name;
        }

        public void setLayerOrder(int order)
        {
            renderer.sortingOrder = order;
            orderInLayer = order;
        }
    }

}
