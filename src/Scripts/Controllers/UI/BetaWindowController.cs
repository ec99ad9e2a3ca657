/*
 * Registers the latest awakened instance as a static singleton; all window behaviour comes from
 * BaseWindowController.
 */
namespace Assets.Scripts.Controllers.UI
{
    public class BetaWindowController : BaseWindowController
    {
        public static BetaWindowController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
