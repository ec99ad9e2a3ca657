// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult.
namespace UnityEngine.EventSystems
{
    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
