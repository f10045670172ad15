/*
 * Table indicator with no detail list: each row joins a driver, a vehicle from AVehiculeDataItem
 * and a month with consumption figures.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class TableauChauffeurConsoData : IKpiData<IKpiCarLossFilter>
{
    public List<TableauChauffeurConsoDataItem> Items { get; set; } = new();
}

public class TableauChauffeurConsoDataItem : AVehiculeDataItem
{
    public string? Nom { get; set; }
    public string? Prenom { get; set; }
    public string? Poste { get; set; }
    /// <summary>
    /// A full DateTime here, whereas the chart data carry months as ticks.
    /// </summary>
    public DateTime Mois { get; set; }
    public string? Proprietaire { get; set; }
    public double ConsoMoy { get; set; }
    /// <summary>Manufacturer's consumption, when known.</summary>
    public double? ConsoRef { get; set; }
    /// <summary>Gap between ConsoMoy and ConsoRef, in percent.</summary>
    public double ConsoDiff { get; set; }
}
