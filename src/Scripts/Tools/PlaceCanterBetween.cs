/*
 * When enabled, moves this RectTransform to the midpoint of Left and Right along X, Y or both,
 * setting z to 0.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
public class PlaceCanterBetween : MonoBehaviour {

    public RectTransform Left;
    public RectTransform Right;
    public bool X;
    public bool Y;
	
	void OnEnable () {
	    if(X && Left != null && Right != null)
	    {
            // With Left x at -100 and Right x at 300, x becomes -100 + 400 / 2 = 100. Local
            // positions are combined directly, so this is a true midpoint only when all three
            // share one parent.
            GetComponent<RectTransform>().localPosition = new Vector3(Left.localPosition.x + (Right.localPosition.x - Left.localPosition.x) / 2, GetComponent<RectTransform>().localPosition.y);
        }
        if (Y && Left != null && Right != null)
        {
            GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, Left.localPosition.y + (Right.localPosition.y - Left.localPosition.y) / 2);
        }
    
    }
}
}
