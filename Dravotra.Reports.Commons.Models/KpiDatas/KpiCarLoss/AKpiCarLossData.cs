using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

/// <summary>
/// Chart indicator: Items feed the chart, DetailsItems the detail grid that a chart point narrows.
/// </summary>
public abstract class AKpiCarLossData<TItem, TDetail> : IKpiData<IKpiCarLossFilter>
{
    public List<TItem> Items { get; set; } = new();
    public List<TDetail> DetailsItems { get; set; } = new();
}

/// <summary>
/// The vehicle a row is about.
/// </summary>
public abstract class AVehiculeDataItem
{
    public string? Categorie { get; set; }
    public string? Marque { get; set; }
    public string? Modele { get; set; }
    public string? Immatriculation { get; set; }
}

/// <summary>
/// A vehicle row with its owner, Calrivik or a renter.
/// </summary>
public abstract class AVehiculeLoueurDataItem : AVehiculeDataItem
{
    public string? CalrivikLoueur { get; set; }
}
