using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class SortingLayerSetter : MonoBehaviour
    {
        public string LayerName;
        // Use this for initialization
        void Start()
        {
            // Objects without a Renderer are left alone; the layer is applied once at start, so
            // later changes to LayerName have no effect.
            if (gameObject.GetComponent<Renderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sortingLayerName = LayerName;
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
