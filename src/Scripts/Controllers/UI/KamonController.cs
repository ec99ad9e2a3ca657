/*
 * Draws a player's kamon: Init finds the kamon definition by id in config, then sets the icon
 * sprite and the icon and background colours from named paints. Create instantiates a kamon prefab
 * under a root, placed at its anchor, and returns the controller.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class KamonController : MonoBehaviour
    {
        public Image Background;
        public Image Icon;

        public void Init(PlayerKamonData playerKamon)
        {
            var kamon = Game.I.Config.Kamons.FirstOrDefault(x=>x.id==playerKamon.KamonId);
            // An unknown KamonId leaves the images as they were.
            if (kamon == null)
            {
                return;
            }
            SetIcon(kamon.IconName);
            SetIconColor(playerKamon.IconColor);
            SetBackgroundColor(playerKamon.BackgroundColor);
        }

        public void SetIcon(string iconName)
        {
            Icon.sprite = BushidoAssetManager.Instance.GetSprite("kamons_" + iconName);
        }

        public void SetIconColor(string colorName)
        {
            // Looks the colour name up in Paints and parses that paint's KamonColor value into the
            // Color.
            Icon.color = Game.I.Config.Paints[colorName].KamonColor.Parse();
        }

        public void SetBackgroundColor(string colorName)
        {
            Background.color = Game.I.Config.Paints[colorName].KamonColor.Parse();
        }

        public static KamonController Create(RectTransform root, GameObject prefab, bool setParentSize=false)
        {
            var v = Instantiate(prefab);
            v.transform.SetParent(root, false);
            // SetParent with false keeps local values, and a zero anchoredPosition puts the kamon
            // on the root's anchor point.
            v.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (setParentSize)
            {
                // Copies the root's sizeDelta so the kamon is sized like the root.
                v.GetComponent<RectTransform>().sizeDelta = root.sizeDelta;
            }
            return v.GetComponent<KamonController>();
        }
    }
}
