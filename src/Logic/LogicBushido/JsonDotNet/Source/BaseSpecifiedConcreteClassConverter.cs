using System;
using Assets.Logic.LogicBushido.Abilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Assets.Logic.LogicBushido.JsonDotNet.Source
{
    /// <summary>
    /// Contract resolver used by AbilityConverter for its inner reads: a concrete Ability subclass
    /// gets no converter, so it is built directly instead of re-entering AbilityConverter. Fields
    /// declared as the abstract Ability still go through the converter.
    /// </summary>
    public class BaseSpecifiedConcreteClassConverter : DefaultContractResolver
    {
        protected override JsonConverter ResolveContractConverter(Type objectType)
        {
            if (typeof(Ability).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                return null;
            return base.ResolveContractConverter(objectType);
        }
    }
}
