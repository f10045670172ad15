/*
 * Cost chart with one Cout per Description; detail rows keep a Description but carry both
 * CoutResponsable and CoutNonResponsable for each vehicle.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class CoutIncidentData : AKpiCarLossData<CoutIncidentDataItem, CoutIncidentDetailDataItem>
{
}

public class CoutIncidentDataItem
{
    /// <summary>"Responsable" or "Non resposable".</summary>
    public string? Description { get; set; }
    public double Cout { get; set; }
}

public class CoutIncidentDetailDataItem : AVehiculeLoueurDataItem
{
    public string? Description { get; set; }
    public double CoutResponsable { get; set; }
    public double CoutNonResponsable { get; set; }
}
