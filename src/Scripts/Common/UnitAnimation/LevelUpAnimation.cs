/*
 * Loads the LevelUp window and shows it with the end-of-battle data and the level-up flag given at
 * construction. Completion follows the window, so it finishes once the window is closed.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class LevelUpAnimation : IAnimation
    {
        private EndBattleData _endBattleData;
        private bool _isLvlUp;

        public LevelUpAnimation(EndBattleData endBattleData,bool isLvlUp)
        {
            _endBattleData = endBattleData;
            _isLvlUp = isLvlUp;
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.LevelUp);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.LevelUp, null);
            LevelUpWindow.I.Show(_endBattleData,_isLvlUp);
        }
    }
}
