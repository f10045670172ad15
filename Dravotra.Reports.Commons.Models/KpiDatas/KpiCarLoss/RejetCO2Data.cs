/*
 * Monthly chart of ValeurRejetCo2 against its AnneePrece counterpart; detail rows repeat both for
 * each vehicle and, deriving from AVehiculeDataItem, carry no owner.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class RejetCO2Data : AKpiCarLossData<RejetCO2DataItem, RejetCO2DetailDataItem>
{
}

public class RejetCO2DataItem
{
    /// <summary>Month, in DateTime ticks.</summary>
    public long Date { get; set; }
    public double ValeurRejetCo2 { get; set; }
    public double ValeurRejetCo2AnneePrece { get; set; }
}

public class RejetCO2DetailDataItem : AVehiculeDataItem
{
    public long Date { get; set; }
    public double ValeurRejetCo2 { get; set; }
    public double ValeurRejetCo2AnneePrece { get; set; }
}
