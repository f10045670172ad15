/*
 * Monthly distance chart with three values per point; detail rows keep the month and two of those
 * values for each vehicle with its owner, leaving out MoyenneKm.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class KmParcouruData : AKpiCarLossData<KmParcouruDataItem, KmParcouruDetailDataItem>
{
}

public class KmParcouruDataItem
{
    /// <summary>Month, in DateTime ticks.</summary>
    public long Date { get; set; }
    public double MoyenneKm { get; set; }
    public double ValeurKmTotal { get; set; }
    public double ValeurKmTotalAnneePrece { get; set; }
}

public class KmParcouruDetailDataItem : AVehiculeLoueurDataItem
{
    /// <summary>
    /// In ticks, like KmParcouruDataItem.Date.
    /// </summary>
    public long Date { get; set; }
    public double ValeurKmTotal { get; set; }
    public double ValeurKmTotalAnneePrece { get; set; }
}
