/*
 * Builds the right column of the guide's contents, continuing where the left column stops: one
 * entry per guide page from MaxTitleOnPage to PageCount - 1, ignored pages skipped, built the same
 * way as the left list.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class GuideRightListController : MonoBehaviour
    {
        public GameObject ListElementPrefab;

        private void Start()
        {
            // Pages 8 to 13; once BookFiller has added 10 to IgnoredPages, five entries result,
            // e.g. page 11 labelled 20.
            for (int i = GuideLeftListController.MaxTitleOnPage; i < BookFiller.PageCount; i++)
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
                // Same numbering as the left list and the book.
                GuideBookController.Instance.OpenBookPage(BookFiller.BookPage(page));
            });
            v.GetChildByName("Description").GetComponent<Text>().text = Helper.GetLocalizationString(string.Format("guide{0:00}_title01", page));
            // The label shows the same number that the click opens.
            v.GetChildByName("PageNumber").GetComponent<Text>().text = BookFiller.BookPage(page).ToString();
            v.transform.SetParent(transform);
            v.transform.localScale = new Vector3(1, 1);
        }
    }
}
