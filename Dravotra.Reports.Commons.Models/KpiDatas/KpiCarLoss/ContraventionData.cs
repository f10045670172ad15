/*
 * Chart of points and counts per CategorieContravention; detail rows repeat the category, NbPoint
 * and NbContravention for each vehicle together with its owner.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class ContraventionData : AKpiCarLossData<ContraventionDataItem, ContraventionDetailDataItem>
{
}

public class ContraventionDataItem
{
    public string? CategorieContravention { get; set; }
    public int NbPoint { get; set; }
    public int NbContravention { get; set; }
}

public class ContraventionDetailDataItem : AVehiculeLoueurDataItem
{
    public string? CategorieContravention { get; set; }
    public int NbPoint { get; set; }
    public int NbContravention { get; set; }
}
