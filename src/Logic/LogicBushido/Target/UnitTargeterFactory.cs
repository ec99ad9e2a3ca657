/*
 * Maps a TargeterType to a new targeter built on the given TargetData, one instance per call.
 */
namespace Assets.Logic.LogicBushido.Target
{
    public class UnitTargeterFactory : TargeterFactory
    {
        public UnitTargeter GetTargeter(TargeterType type, TargetData data)
        {
            switch (type)
            {
                case TargeterType.Melee:
                    return new UnitTargeterMelee(data);
                case TargeterType.Listed:
                    return new UnitTargeterListed(data);
                case TargeterType.NoTarget:
                    return new UnitTargeterNoTarget(data);
                // Standart and any unlisted value fall back to UnitTargeterStandart, whose
                // IsNeedToReset always returns false.
                default:
                    return new UnitTargeterStandart(data);
            }
        }
    }
}
