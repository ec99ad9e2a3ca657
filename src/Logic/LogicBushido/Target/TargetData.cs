using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// What a targeter works from: the unit it belongs to, the ability that set a restriction
    /// (while that ability stays on the unit the restriction holds), the turn and round the
    /// restriction started on, and for the Listed targeter the ids it may attack.
    /// </summary>
    public class TargetData
    {
        public string UnitId;
        public string AbilityId;
        public int StartWorkOnTurn;
        public int StartWorkOnRound;
        public List<string> AvailableTargets = new List<string>();

        public void AddAvailableTargets(List<string> targets)
        {
            AvailableTargets.AddRange(targets);
        }

        public void SetAbilityId(string abilityId)
        {
            AbilityId = abilityId;
        }

        public TargetData SetUnitId(string unitId)
        {
            UnitId = unitId;
            return this;
        }

        public TargetData Clone()
        {
            var data = (TargetData)MemberwiseClone();
            data.AvailableTargets = new List<string>(AvailableTargets);
            return data;
        }
    }
}
