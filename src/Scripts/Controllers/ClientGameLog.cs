/*
 * SQLite row holding one key/value log entry. When a room exists, the constructor tags the entry
 * with that room's unique id as BattleId; otherwise BattleId stays null.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Data;
using SQLite;

namespace Assets.Scripts.Controllers
{
  class ClientGameLog
  {
    internal ClientGameLog()
    {
      if (GameState.Instance.CurrentRoom != null)
        BattleId = GameState.Instance.CurrentRoom.GetRoomUniqId();
    }

    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }

    public string BattleId { get; set; }

    public string Key { get; set; }

    public string Value { get; set; }
  }
}
