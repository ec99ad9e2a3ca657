/*
 * Displays a separator sprite with a count label. A count of zero shows the unavailable sprite and
 * an "X" label. Any other value, negatives included, shows the available sprite and the number as
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Common;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Scripts.Tools
{
    public class HudSeparatorController : MonoBehaviour
    {
        public Sprite AvailableSeparator;
        public Sprite UnAvailableSeparator;
        public Image Image;
        public Text Count;

        public void SetCount(int count)
        {
            if (count == 0)
            {
                Image.sprite = UnAvailableSeparator;
                Count.text = "X";
            }
            else
            {
                Image.sprite = AvailableSeparator;
                Count.text = count.ToString();
            }
        }
    }
}
