/*
 * Seven weapon kinds, 0 to 6, where 0 is NotIdentified and so the default.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum UnitWeaponType
    {
        NotIdentified = 0,
        OneHandMetal = 1,
        Stabbing = 2,
        OneHandBlunt = 3,
        TwoHandMetal = 4,
        Bow = 5,
        Arquebus = 6,
    }
}
