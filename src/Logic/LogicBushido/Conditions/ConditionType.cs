/*
 * Four condition kinds with values 0 through 3, TestCondition first.
 */
namespace Assets.Logic.LogicBushido.Conditions
{
    public enum ConditionType
    {
        TestCondition = 0,
        FiveAliesOnMap = 1,
        UnitMelleAttack = 2,
        TargetIsRounded = 3,
    }
}
