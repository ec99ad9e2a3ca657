/*
 * Fills a text page with the localized paragraphs of one guide page: keys guide06_txt01,
 * guide06_txt02 and so on for page 6 are read in order. Each paragraph becomes a TextPrefab
 * instance whose layout height is taken from its laid-out text.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class GuideTextPageController : MonoBehaviour
    {
        public GameObject TextPrefab;

        public void Init(int pageNumber, Book thisBook)
        {
            // Stops at the first missing key, so a page without a txt01 key gets no paragraphs.
            for (int i = 1; Game.I.Config.Localization.Text.ContainsKey(string.Format("guide{0:00}_txt{1:00}", pageNumber, i)); i++)
            {
                var t = Instantiate(TextPrefab);
                var text = t.GetChildByName("Description").GetComponent<Text>();
                text.text = Helper.GetLocalizationString(string.Format("guide{0:00}_txt{1:00}", pageNumber, i));
                var layoutElement = t.GetComponent<LayoutElement>();
                t.SetActive(true);
                t.transform.SetParent(transform,false);
                // Forces layout now so the text's RectTransform height reflects the new string
                // before it is copied into preferredHeight.
                Canvas.ForceUpdateCanvases();
                layoutElement.preferredHeight = text.GetComponent<RectTransform>().sizeDelta.y;
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(text, Helper.GetLocalizationString(string.Format("guide{0:00}_txt{1:00}", pageNumber, i)), new Vector3(5,-20));
            }
        }
    }
}
