/*
 * Behaves exactly like AbilityInEye and adds nothing of its own.
 */
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityInEyeFukibary : AbilityInEye
    {
        public AbilityInEyeFukibary()
        {
        }
    }
}
