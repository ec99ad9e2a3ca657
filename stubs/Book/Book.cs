// Stand-in for the "Book - Page Curl" asset's Book component (global namespace); nothing is drawn.
using UnityEngine;

public partial class Book : MonoBehaviour
{
    /// <summary>Takes a page into the book; it is not shown anywhere.</summary>
    public void AddPage(GameObject page)
    {
    }
}
