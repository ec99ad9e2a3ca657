/*
 * Builds the left column of the guide's contents: one clickable entry per guide page below
 * MaxTitleOnPage, skipping ignored pages, each showing the localized title and its
 * BookFiller.BookPage number and turning the book to that page when clicked.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class GuideLeftListController : MonoBehaviour
    {
        public const int MaxTitleOnPage = 8;
        public GameObject ListElementPrefab;

        private void Start()
        {
            // With MaxTitleOnPage 8 and PageCount 14 this covers pages 1 to 7; the right list
            // starts at 8.
            for (int i = 1; i < BookFiller.PageCount && i < MaxTitleOnPage; i++)
            {
                if (BookFiller.IgnoredPages.Contains(i))
                    continue;
                InitElementOnPage(i);
            }
        }

        public void InitElementOnPage(int page)
        {
            var v = Instantiate(ListElementPrefab);
            v.GetComponent<Button>().onClick.AddListener(() =>
            {
                GuideBookController.Instance.OpenBookPage(BookFiller.BookPage(page));
            });
            v.GetChildByName("Description").GetComponent<Text>().text = Helper.GetLocalizationString(string.Format("guide{0:00}_title01", page));
            v.GetChildByName("PageNumber").GetComponent<Text>().text = BookFiller.BookPage(page).ToString();
            v.transform.SetParent(transform);
            // SetParent(transform) keeps world space by default, so the local scale is reset to 1
            // afterwards.
            v.transform.localScale = new Vector3(1, 1);
        }
    }
}
