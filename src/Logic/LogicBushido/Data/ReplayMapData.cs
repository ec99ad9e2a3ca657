/*
 * Holds a snapshot of a map for a replay: its map data id, its cells and the in-game data of each
 * player keyed by string, with plain get and set properties and no validation.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Map;
    using System.Collections.Generic;

    public class ReplayMapData
    {
        private List<CellData> _cells;
        private int _mapDataId;

        private Dictionary<string, InGamePlayerData> _playersDatas;

        public ReplayMapData()
        {
        }

        /// <summary>
        /// Setters store the given reference as is, so the caller and this object share the same
        /// dictionary or list afterwards.
        /// </summary>
        public Dictionary<string, InGamePlayerData> PlayersDatas
        {
            get
            {
                return this._playersDatas;
            }
            set
            {
                this._playersDatas = value;
            }
        }

        public List<CellData> Cells
        {
            get
            {
                return this._cells;
            }
            set
            {
                this._cells = value;
            }
        }

        public int MapDataId
        {
            get
            {
                return this._mapDataId;
            }
            set
            {
                this._mapDataId = value;
            }
        }
    }
}
