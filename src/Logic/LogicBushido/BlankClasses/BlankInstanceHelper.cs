/*
 * Hands out a new BlankDataBase and BlankReplaySaver on every call, so persistence and replay
 * recording do nothing.
 */
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.BlankClasses
{
    public class BlankInstanceHelper : IInstanceHelper
    {
        public IDataBase GetDataBase()
        {
            return new BlankDataBase();
        }

        public ReplaySaver GetReplaySaver()
        {
            return new BlankReplaySaver();
        }
    }
}
