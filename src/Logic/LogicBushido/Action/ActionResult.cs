/*
 * Declares ActionResult as an empty class with no members or behaviour.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using System;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionResult
    {
    }
}
