/*
 * Replaces four-character icon tokens in a UI Text with em spaces and lays a RawImage over each
 * one, cropped from a shared icon atlas. A lazily created singleton loads each token's atlas rect
 * once from a text resource. SetTextWithIcons rewrites the text, waits for the text to be
 * generated, then places one image per token at that character's first vertex.
 * SetTextWithIconsOnInactive starts that coroutine on the singleton if the Text is active;
 * otherwise it leaves an InlineTextAdder on the Text to start it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class InlineTextIcons : MonoBehaviour
    {
        /// <summary>
        /// Index of an em space in the rewritten text, paired with the token it replaced.
        /// </summary>
        struct PositionTextIcon
        {
            public int position;
            public string icon;

            public PositionTextIcon(int position, string icon)
            {
                this.position = position;
                this.icon = icon;
            }
        }

        private static InlineTextIcons _instance;
        /// <summary>
        /// Written in place of each token, so the text keeps a blank glyph quad where the icon
        /// image goes.
        /// </summary>
        static char emSpace = '\u2001';
        /// <summary>
        /// Maps each token to its atlas rect; used both to recognise tokens and as each image's
        /// uvRect.
        /// </summary>
        Dictionary<string, Rect> _iconRects = new Dictionary<string, Rect>();

        public static InlineTextIcons Instance
        {
            get
            {
                // Created on first access with DontDestroyOnLoad, so one instance survives scene
                // loads and the icon file is parsed only once.
                if (_instance == null)
                {
                    var go = new GameObject("InlineTextIcons", typeof(InlineTextIcons));
                    _instance = go.GetComponent<InlineTextIcons>();
                    _instance.ParseIconInfo();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        private void ParseIconInfo()
        {
            // Each line holds a token, x, y, width and height, separated by single spaces, with
            // invariant-culture numbers. If the resource is missing, the map stays empty and no
            // text gets icons.
            var info = Resources.Load<TextAsset>("ui/icons_info");
            if (info == null)
                return;
            using (StringReader sr = new StringReader(info.text))
            {
                var line = sr.ReadLine();
                // Reading stops at the end of the file or at the first line of one character or
                // less, so a blank line ends the list; a repeated token keeps its last rect.
                while (line != null && line.Length > 1)
                {
                    var words = line.Split(' ');
                    var x = float.Parse(words[1], NumberFormatInfo.InvariantInfo);
                    var y = float.Parse(words[2], NumberFormatInfo.InvariantInfo);
                    var width = float.Parse(words[3], NumberFormatInfo.InvariantInfo);
                    var height = float.Parse(words[4], NumberFormatInfo.InvariantInfo);
                    _iconRects[words[0]] = new Rect(x, y, width, height);
                    line = sr.ReadLine();
                }
            }
        }

        public IEnumerator SetTextWithIcons(Text textField, string text)
        {
            try
            {
                // Forwards with a zero offset and no callback.
                return SetTextWithIcons(textField, text, Vector3.zero, null);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return null;
            }
        }

        public IEnumerator SetTextWithIcons(Text textField, string text, Vector3 offset, Action callback = null)
        {
            yield return new WaitForFixedUpdate();

            // The Text may have been destroyed during the fixed-update wait, so it is checked
            // afterwards.
            if (textField == null)
                yield break;

            Transform root = textField.transform.root;

            float scaleFactor = 0;
            var wc = textField.GetComponentInParent<Canvas>();
            if(wc != null)
            {
                // Vertex positions and the font size are multiplied by this ratio of the parent
                // Canvas's width to the screen width; with no Canvas, a fixed value is used.
                scaleFactor = wc.GetComponent<RectTransform>().rect.width / Screen.width;
            }
            else
            {
                scaleFactor = 1.77777779501677f;
            }

            List<PositionTextIcon> iconReplacements = new List<PositionTextIcon>();
            var sb = new StringBuilder();
            // If the four characters at i form a known token, one em space is written and i skips
            // ahead four; otherwise one character is copied. With the token abcd, "A abcd B"
            // becomes "A ", an em space, then " B", and position 2 is recorded.
            for (int i = 0; i < text.Length;)
            {
                string fourChar = String.Empty;
                // A substring is taken only while at least four characters remain from i.
                if (i < text.Length - 3)
                {
                    fourChar = text.Substring(i, 4);
                }
                if (_iconRects.ContainsKey(fourChar))
                {
                    sb.Append(emSpace);
                    iconReplacements.Add(new PositionTextIcon(sb.Length - 1, fourChar));
                    i += 4;
                }
                else
                {
                    sb.Append(text[i]);
                    i++;
                }
            }

            textField.text = sb.ToString();

            // Waits a frame after assigning the text, so the cached generator holds the new text
            // before its vertices are read.
            yield return null;

            var textGen = textField.cachedTextGenerator;
            Texture iconPack = Resources.Load<Texture>("ui/cards_icons");
            // Every icon gets the same size: the best-fit font size times the scale factor, with
            // the height set by the whole atlas's width-to-height ratio.
            var width = textGen.fontSizeUsedForBestFit * scaleFactor;
            var height = ((float)iconPack.width / (float)iconPack.height) * width;
            for (int i = 0; i < iconReplacements.Count; i++)
            {
                var iconRepl = iconReplacements[i];
                int emojiIndex = iconRepl.position;

                var newRawImage = new GameObject();
                var ri = newRawImage.AddComponent<RawImage>();
                ri.texture = iconPack;
                ri.raycastTarget = false;
                // If the Text was destroyed during an earlier yield, placement stops here; the
                // callback still runs.
                if (textField == null)
                    break;
                
                newRawImage.transform.SetParent(textField.transform, false);
                var rect = newRawImage.GetComponent<RectTransform>();

                rect.sizeDelta = new Vector2(width, height);
                rect.anchorMin = new Vector2(0, 1);
                rect.anchorMax = new Vector2(0, 1);
                rect.pivot = new Vector2(0.08f, 0.16f);

                yield return null;

                // Each character has four vertices, so the em space at position 2 uses verts[8].
                // If the generator holds fewer vertices, this image keeps its initial placement
                // and default uvRect.
                if (textGen.verts.Count <= emojiIndex * 4)
                    continue;

                var v = textGen.verts[emojiIndex * 4];
                // The scaled first vertex of the quad, plus the caller's offset, becomes the
                // image's local position; the uvRect then crops the atlas to this token's icon.
                var imagePos = new Vector3(v.position.x * scaleFactor, textGen.verts[emojiIndex * 4].position.y * scaleFactor, 0f);

                if(newRawImage.gameObject != null)
                {
                     newRawImage.transform.localPosition = imagePos + offset;
                     newRawImage.GetComponent<RawImage>().uvRect = _iconRects[iconReplacements[i].icon];
                }
            }

            // Runs once after all icons are handled; InlineTextAdder uses it to remove itself.
            if(callback != null)
            {
                callback();
            }
        }

        public void SetTextWithIconsOnInactive(Text textField, string text)
        {
            SetTextWithIconsOnInactive(textField, text, Vector3.zero);
        }

        public void SetTextWithIconsOnInactive(Text textField, string text, Vector3 offset)
        {
            // The coroutine runs on the singleton, not on the Text. An inactive Text instead gets
            // an InlineTextAdder, which starts the same coroutine once its object is enabled.
            if (textField.gameObject.activeInHierarchy)
            {
                StartCoroutine(SetTextWithIcons(textField, text, offset));
            }
            else
            {
                var ti = textField.gameObject.AddComponent<InlineTextAdder>();
                ti.SetText(text, offset);
            }
        }
    }
}
