// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (base of every UI component).
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
    }
}
