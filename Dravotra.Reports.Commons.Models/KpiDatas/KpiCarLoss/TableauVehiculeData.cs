/*
 * Vehicle table with no detail list. Each row adds an id, owner, status, mileage, consumption, and
 * action and rental costs to AVehiculeDataItem.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class TableauVehiculeData : IKpiData<IKpiCarLossFilter>
{
    public List<TableauVehiculeDataItem> Items { get; set; } = new();
}

public class TableauVehiculeDataItem : AVehiculeDataItem
{
    /// <summary>
    /// A long, like the entries of IKpiCarLossFilter.VehiculeIds.
    /// </summary>
    public long VehiculeId { get; set; }
    public string? Proprietaire { get; set; }
    public string? Statut { get; set; }
    public double Kilometrage { get; set; }
    public double ConsoMoy { get; set; }
    public double CoutActions { get; set; }
    public int NbJourLocation { get; set; }
    public double CoutLocations { get; set; }
}
