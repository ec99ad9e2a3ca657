/*
 * Six unit states, 0 to 5, with Idle as 0 and therefore the default.
 */
namespace Assets.Logic.LogicBushido.Data.Units
{
    public enum UnitState
    {
        Idle = 0,
        Kick = 1,
        Target = 2,
        Shoot = 3,
        Death = 4,
        Move = 5,
    }
}
