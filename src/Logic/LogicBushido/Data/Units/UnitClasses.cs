/*
 * Three unit classes: class_common as 0, class_shooter as 1 and class_archer as 2.
 */
namespace Assets.Logic.LogicBushido.Data.Units
{
    public enum UnitClasses
    {
        class_common = 0,
        class_shooter = 1,
        class_archer = 2,
    }
}
