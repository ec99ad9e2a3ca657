/*
 * An action factory that builds the InitRoom action itself and hands every other action type to an
 * inner GameActionFactory, passing on only the type and the data.
 */
using Assets.Logic.LogicBushido.Action;

namespace Assets.Logic.LogicBushido.Validator
{
    public class ValidatorActionFactory : ActionFactory
    {
        private ActionFactory GameActionFactory;
        public ValidatorActionFactory()
        {
            GameActionFactory = new GameActionFactory();
        }
        public BushidoAction GetAction(ActionType type, object data, ActionServiceParams asParams = null)
        {
            switch (type)
            {
                case ActionType.InitRoom:
                    return new ActionValidatorInitRoom(type, data);
            }

            return GameActionFactory.GetAction(type, data);
        }
    }
}
