/*
 * A player's arena progress, with battle and win counts set from outside and losses derived from
 * them.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class ArenaDataDynamic
    {
        private int _battleCount;
        private int _winCount;

        public ArenaDataDynamic()
        {
        }
        
        public int BattleCount
        {
            get { return _battleCount; }
            set { _battleCount = value; }
        }

        public int WinCount
        {
            get { return _winCount; }
            set { _winCount = value; }
        }

        /// <summary>
        /// Battles minus wins, e.g. 7 battles with 5 wins gives 2; nothing stops it going negative
        /// if wins exceed battles.
        /// </summary>
        public int LoseCount
        {
            get { return _battleCount - _winCount; }
        }
    }
}
