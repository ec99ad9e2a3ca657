/*
 * Init call, plus tutorial and level-up reports that each carry an int level.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface CrossStatistics
    {
        void Init();
        void Tutorial(int level);
        void LevelUp(int level);
    }
}
