/*
 * Lays out child UI elements in centred rows, using a layout chosen from ElementsPosition by
 * element count. Each entry lists how many elements go in each row, and UpdateGrid picks the entry
 * with the smallest Count that still fits every element. It then places elements row by row from
 * the top, spaced by ElementSize plus Offset. Add and Delete run the layout again, while Replace
 * keeps the old element's position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISuperGrid : MonoBehaviour
{
    public Vector2 ElementSize;
    public Vector2 Offset;
    public ElementPositionsByCount[] ElementsPosition;
    private RectTransform _rect;
    private readonly List<GameObject> _elements = new List<GameObject>();

    public int CountElements
    {
        get { return _elements.Count; }
    }

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
    }

    public void Init(int countElement, GameObject gObject)
    {
        for (var i = 0; i < countElement; i++)
        {
            // Each element is a copy of the template; the template itself is not added.
            var go = Instantiate(gObject);
            Add(go);
        }
    }

    public void Add(GameObject gObject, bool needSetSize = true)
    {
        _elements.Add(gObject);
        gObject.transform.SetParent(transform, false);
        if (needSetSize)
        {
            gObject.GetComponent<RectTransform>().sizeDelta = ElementSize;
        }
        UpdateGrid();
    }

    public void Replace(int position, GameObject gObject)
    {
        // A position past the end appends instead, which also redoes the layout.
        if (_elements.Count - 1 < position)
        {
            Add(gObject);
            return;
        }
        // The new element takes over the destroyed one's position without redoing the layout.
        var pos = _elements[position].GetComponent<RectTransform>().localPosition;
        Destroy(_elements[position]);
        gObject.transform.SetParent(transform, false);
        gObject.GetComponent<RectTransform>().sizeDelta = ElementSize;
        gObject.GetComponent<RectTransform>().localPosition = pos;
        _elements[position] = gObject;
    }

    public void Delete(GameObject gObject)
    {
        {
            // Objects that aren't in the list are left alone and not destroyed.
            if (_elements.Any(x => x.Equals(gObject)))
            {
                Destroy(gObject);
                _elements.Remove(gObject);
                UpdateGrid();
            }
        }
    }

    public void Clear()
    {
        foreach (var gObject in _elements)
        {
            Destroy(gObject);
        }
        _elements.Clear();
    }

    private void UpdateGrid()
    {
        // Example: entries with Count 3 and 6 and five elements pick 6. If no entry fits,
        // FirstOrDefault gives a default struct whose Rows is null, and the layout is skipped,
        // leaving positions unchanged.
        var counts = ElementsPosition.OrderBy(x => x.Count).FirstOrDefault(x => x.Count >= CountElements);
        if(counts.Rows == null) return;
        var currentRow = 0;
        var currentCount = 0;
        // The top row sits at half the distance between the first and last row centres, so rows
        // are centred on the pivot: 3 rows of height 100 with offset 10 give (330-110)/2 = 110, so
        // rows at 110, 0 and -110.
        var y = counts.Rows.Count*(ElementSize.y + Offset.y) - (ElementSize.y + Offset.y);
        y /= 2;
        foreach (var element in _elements)
        {
            // Each row is centred the same way: 2 elements of width 100 with offset 20 give x =
            // -(240-120)/2 = -60, so elements at -60 and 60.
            var x = -(counts.Rows[currentRow] * (ElementSize.x + Offset.x) - (ElementSize.x + Offset.x));
            x /= 2;
            element.GetComponent<RectTransform>().localPosition = new Vector2(x + currentCount * (ElementSize.x + Offset.x), y - currentRow * (ElementSize.y + Offset.y));
            currentCount++;
            // Moves to the next row once the current row holds its listed number of elements.
            if (currentCount >= counts.Rows[currentRow])
            {
                currentCount = 0;
                currentRow++;
            }
        }
    }

    [System.Serializable]
    public struct ElementPositionsByCount
    {
        /// <summary>
        /// Largest element count this layout is chosen for.
        /// </summary>
        public int Count;
        /// <summary>
        /// Number of elements in each row, from top to bottom.
        /// </summary>
        public List<int> Rows;
    }
}
