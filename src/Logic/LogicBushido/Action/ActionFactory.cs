/*
 * Builds a BushidoAction from an action type and an untyped data payload; the service parameters
 * default to null when omitted.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Action
{
    public interface ActionFactory
    {
        BushidoAction GetAction(ActionType type, object data, ActionServiceParams asParams = null);
    }
}
