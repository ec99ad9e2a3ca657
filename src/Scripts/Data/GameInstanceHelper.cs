/*
 * Factory that gives a new file-backed store and a new in-game replay saver on every call.
 */
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Core;

namespace Assets.Scripts.Data
{
    public class GameInstanceHelper : IInstanceHelper
	{
        public IDataBase GetDataBase() {
		    return new FileDataBase();
        }
        public ReplaySaver GetReplaySaver() {
		    return new InGameReplaySaver();
        }
	}
}
