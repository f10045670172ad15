/*
 * Monthly chart with three values per point; detail rows carry the same three values for each
 * vehicle and derive from AVehiculeDataItem, so they have no CalrivikLoueur.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class ConsoMoyData : AKpiCarLossData<ConsoMoyDataItem, ConsoMoyDetailDataItem>
{
}

public class ConsoMoyDataItem
{
    /// <summary>Month, in DateTime ticks.</summary>
    public long Date { get; set; }
    public double MoyenneRefConst { get; set; }
    public double ConsoMoyTotal { get; set; }
    public double ConsoMoyAnneePrece { get; set; }
}

public class ConsoMoyDetailDataItem : AVehiculeDataItem
{
    public long Date { get; set; }
    public double MoyenneRefConst { get; set; }
    public double ConsoMoyTotal { get; set; }
    public double ConsoMoyAnneePrece { get; set; }
}
