/*
 * A report handler that accepts every validation report and discards it without effect.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Validator
{
    public class ServerReportValidation : IReportValidation
    {
        public void ReportValidation(ReportType reportType, ActionServiceParams asparams)
        {
        }
    }
}
