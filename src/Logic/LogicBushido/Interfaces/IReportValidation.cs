/*
 * Sends a validation report of one ReportType along with the ActionServiceParams involved.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IReportValidation
    {
        void ReportValidation(ReportType reportType, ActionServiceParams asparams);
    }
}
