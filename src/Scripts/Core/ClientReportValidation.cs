/*
 * Implements IReportValidation by writing the report type and action parameters to Unity's error
 * log, and does nothing else.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class ClientReportValidation : IReportValidation
    {
        public void ReportValidation(ReportType reportType, ActionServiceParams asparams)
        {
            Debug.LogError(reportType + " " + asparams);
        }
    }
}
