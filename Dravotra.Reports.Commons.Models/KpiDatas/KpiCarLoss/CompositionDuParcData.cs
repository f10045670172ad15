/*
 * Chart of vehicle counts per TypeParc, with vehicle detail rows that add no field to
 * AVehiculeLoueurDataItem.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class CompositionDuParcData : AKpiCarLossData<CompositionDuParcDataItem, CompositionDuParcDetailDataItem>
{
}

public class CompositionDuParcDataItem
{
    /// <summary>The owner, as CalrivikLoueur in the detail rows.</summary>
    public string? TypeParc { get; set; }
    public int Nombre { get; set; }
}

public class CompositionDuParcDetailDataItem : AVehiculeLoueurDataItem
{
}
