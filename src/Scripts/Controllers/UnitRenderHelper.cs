/*
 * Holds the block-count badge objects that UnitController toggles and fills.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class UnitRenderHelper : MonoBehaviour
    {
        public GameObject BlockInfo;
        public Text BlockCountText;
    }
}
