/*
 * Implements CrossStatistics with Init, LevelUp and Tutorial bodies that do nothing, so these
 * calls have no effect.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public class BlankStatistics : CrossStatistics
    {
        public void Init()
        {
            
        }

        public void LevelUp(int level)
        {
            
        }

        public void Tutorial(int level)
        {
            
        }
    }
}
