/*
 * Three report kinds that are passed to IReportValidation.ReportValidation.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum ReportType
    {
        MoveEnemyUnit = 0,
        MoveCountUnValidate = 1,
        CanAttackUnValidate = 2,
    }
}
