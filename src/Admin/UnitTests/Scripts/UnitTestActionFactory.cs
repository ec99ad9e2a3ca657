/*
 * Builds actions for unit-test runs: it creates the two test-only action types itself and passes
 * every other type to a GameActionFactory that the constructor creates.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestActionFactory : ActionFactory
    {
        ActionFactory GameActionFactory;

        public UnitTestActionFactory()
        {
            GameActionFactory = new GameActionFactory();
        }
        public BushidoAction GetAction(ActionType type, object data, ActionServiceParams asParams = null)
        {
            switch (type)
            {
                case ActionType.UnitTestSetRandom:
                    return new ActionUnitTestSetRandom(type, data);

                case ActionType.ReinitAfterHash:
                    return new ActionUnitTestReinit(type, data);

                default:
                    // Delegated calls pass null instead of asParams, so the inner factory never
                    // sees the caller's parameters.
                    return GameActionFactory.GetAction(type, data, null);
            }
        }
    }
}
