// Stand-in for Unity's UnityEngine.RectTransformUtility: screen points through the camera stand-in.
namespace UnityEngine
{
    public sealed partial class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}
