/*
 * A test action that switches the game to a stored room. The constructor deserializes ReinitParams
 * from the action data and logs the room. Do then makes that room current and asks the view to
 * rebuild the map.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Tools;
using System;

namespace Assets.Admin.UnitTests.Scripts
{
  public class ActionUnitTestReinit : BushidoAction
  {
    private ReinitParams ReInitPar;

    public ActionUnitTestReinit(ActionType type, object data) : base(type, data)
    {
      try
      {
        ReInitPar = Utils.DeSerialize<ReinitParams>(_data);
      }
      catch (Exception e)
      {
        GameState.Instance.Logger.LogException(e.ToString());
      }
      GameState.Instance.ViewUpdater.DebugLog("Room - " + ReInitPar.Room);
    }

    public override void Do()
    {
      GameState.Instance.CurrentRoom = ReInitPar.Room;
      GameState.Instance.ViewUpdater.ReInitMapUnitTest();
    }
  }
}
