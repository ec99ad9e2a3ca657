/*
 * A Text that resizes its images whenever its text is set. Each image's width becomes 310 minus
 * half the text's preferred width, so a width of 200 gives 210, and its height is copied from this
 * text's rect.
 */
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TextAndFitter : Text
    {
        private Image[] _images;

        private int _pageSize;

        public override string text
        {
            get
            {
                return base.text;
            }
            set
            {
                base.text = value;

                SetSizes();
            }
        }
        
        /// <summary>
        /// Must be called before text is set, because SetSizes loops over these images.
        /// </summary>
        public void SetImages(Image[] images)
        {
            _images = images;
        }

        private void SetSizes()
        {
            foreach (var image in _images)
            {
                image.rectTransform.sizeDelta = new Vector2(310f - preferredWidth / 2, rectTransform.sizeDelta.y);
            }
        }
    }
}
