/*
 * Chart of vehicle counts per Age, a text label rather than a number; detail rows give each
 * vehicle's Age.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class VetusteDuParcData : AKpiCarLossData<VetusteDuParcDataItem, VetusteDuParcDetailDataItem>
{
}

public class VetusteDuParcDataItem
{
    public string? Age { get; set; }
    public int Nombre { get; set; }
}

public class VetusteDuParcDetailDataItem : AVehiculeLoueurDataItem
{
    public string? Age { get; set; }
}
