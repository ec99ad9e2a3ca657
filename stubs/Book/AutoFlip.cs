// Stand-in for the "Book - Page Curl" asset's AutoFlip component (global namespace): a flip goes straight to its page;
// a page turn goes to the next spread (two pages on) or the one before, never before the first page.
using UnityEngine;

public partial class AutoFlip : MonoBehaviour
{
    private int _currentPage;

    public int GetCurrentPage()
    {
        return _currentPage;
    }

    public void FlipRightPageToPage(int page)
    {
        _currentPage = page;
    }

    public void FlipLeftPageToPage(int page)
    {
        _currentPage = page;
    }

    public void FlipRightPage()
    {
        _currentPage += 2;
    }

    public void FlipLeftPage()
    {
        if (_currentPage >= 2) _currentPage -= 2;
    }
}
