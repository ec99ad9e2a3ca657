/*
 * Loads the map-available window and shows it for the given map index, staying incomplete while
 * the window is active.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class MapAvailableWindowAnimation : IAnimation
    {
        /// <summary>
        /// The -1 initialiser is always replaced by the constructor argument.
        /// </summary>
        private int _mapIndex = -1;

        public MapAvailableWindowAnimation(int mapIndex)
        {
            _mapIndex = mapIndex;
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.MapAvailableWindow);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.MapAvailableWindow, null);
            MapAvailableWindowController.Instance.Show(_mapIndex);
        }
    }
}
