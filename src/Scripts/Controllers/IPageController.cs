using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// A paged list that UnitPageDragger turns by dragging.
    /// </summary>
    public interface IPageController
    {
        GameObject GetCurrentGO();
        GameObject GetNextPage();
        GameObject GetPrevPage();
        GameObject GetPage(int page);
        bool HaveNextPage();
        bool HavePrevPage();
        void SetNextPage();
        void SetPrevPage();
        void SetPage(int page);
    }
}
