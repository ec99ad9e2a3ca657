/*
 * Three difficulty levels: Normal as 0, Hard as 1 and Insane as 2.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum Dificulty
    {
        Normal = 0,
        Hard = 1,
        Insane = 2,
    }
}
