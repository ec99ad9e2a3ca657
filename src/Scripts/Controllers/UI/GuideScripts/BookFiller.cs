using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    /// <summary>
    /// Book is fetched in Start and pages are added to it, so the component must sit on the same
    /// object.
    /// </summary>
    [RequireComponent(typeof(Book))]
    public class BookFiller : MonoBehaviour
    {
        /// <summary>
        /// Guide pages are numbered 1 to PageCount-1, and each one that is not ignored takes two
        /// book pages. Guide page i opens at book page i*2 less two for each ignored page before
        /// it, e.g. page 6 opens at 12 and page 11, after the ignored page 10, at 20.
        /// </summary>
        public static int PageCount = 14;

        public GameObject VideoPagePrefab;
        public GameObject TextPagePrefab;

        public GameObject[] SpreadLobbyLeft;
        public GameObject[] SpreadLobbyRight;

        private Book _book;
        public GameObject PageParent;
        private List<GuideVideoPageController> _videoControllers = new List<GuideVideoPageController>();
        /// <summary>
        /// Position in this array selects the prefab pair, e.g. guide page 7 uses
        /// SpreadLobbyLeft[0] and SpreadLobbyRight[0], and page 13 uses index 3. Both prefab arrays
        /// need at least four entries.
        /// </summary>
        private readonly int[] _spreadPages = new int[] { 7, 11, 12, 13 };

        /// <summary>
        /// Static and shared with both contents lists, which skip the same numbers so their page
        /// numbers match the book.
        /// </summary>
        public static List<int> IgnoredPages = new List<int>();

        private void Awake()
        {
            // Runs in Awake so the page is already listed as ignored when Start builds the book.
            IgnoredPages.Add(10);
        }

        void Start()
        {
            _book = GetComponent<Book>();
            for (int i = 1; i < PageCount; i++)
            {
                if (IgnoredPages.Contains(i))
                    continue;
                // A spread page adds two prefab pages in place of the video and text pair. Either
                // way each guide page adds exactly two pages, which keeps the BookPage numbering.
                if (_spreadPages.Any(x => x == i))
                {
                    _book.AddPage(Instantiate(SpreadLobbyLeft[System.Array.IndexOf(_spreadPages, i)], PageParent.transform, false));
                    _book.AddPage(Instantiate(SpreadLobbyRight[System.Array.IndexOf(_spreadPages, i)], PageParent.transform, false));
                }
                else
                {
                    GameObject videoPage = Instantiate(VideoPagePrefab, PageParent.transform, false);
                    var v = videoPage.GetComponent<GuideVideoPageController>();
                    v.Init(i, _book);
                    _videoControllers.Add(v);
                    _book.AddPage(videoPage);
                    GameObject textPage = Instantiate(TextPagePrefab, PageParent.transform, false);
                    textPage.GetComponent<GuideTextPageController>().Init(i, _book);
                    _book.AddPage(textPage);
                }
            }

            // Pages are built while the parent is active so layout runs in the text page Init,
            // then the parent is hidden.
            PageParent.SetActive(false);
        }

        /// <summary>
        /// The book page a guide page opens at.
        /// </summary>
        public static int BookPage(int page)
        {
            return (page - IgnoredPages.Distinct().Count(x => x < page)) * 2;
        }

        private void OnEnable()
        {
            foreach (var guideVideoPageController in _videoControllers)
            {
                guideVideoPageController.PlayAgain();
            }
        }
    }
}
