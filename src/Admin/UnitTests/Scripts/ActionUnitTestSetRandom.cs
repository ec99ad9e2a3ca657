/*
 * A test action that puts the game's random source into set mode, using values from the action
 * data. If no random source exists, it first creates a RandomManager with argument 0.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using System;

namespace Assets.Admin.UnitTests.Scripts
{
  public class ActionUnitTestSetRandom : BushidoAction
  {
    public ActionUnitTestSetRandom(ActionType type, object data) : base(type, data)
    {
    }


    public override void Do()
    {
      var random = Utils.DeSerialize<UnitTestRandom>(_data);

      if (GameState.Instance.Random == null)
      {
        GameState.Instance.Random = new RandomManager(0);
      }

      // The cast below assumes the random source is a RandomManager; any other type gives null
      // there.
      GameState.Instance.Random.SetType(RandomType.SetRandom);
      (GameState.Instance.Random as RandomManager).SetUnitTestRandom(random);

    }
  }
}
