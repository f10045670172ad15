/*
 * Chart of vehicle counts per TypeMotorisation; each detail row is one vehicle with its owner and
 * TypeMotorisation.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class TypologieDuParcData : AKpiCarLossData<TypologieDuParcDataItem, TypologieDuParcDetailDataItem>
{
}

public class TypologieDuParcDataItem
{
    public string? TypeMotorisation { get; set; }
    public int Nombre { get; set; }
}

public class TypologieDuParcDetailDataItem : AVehiculeLoueurDataItem
{
    public string? TypeMotorisation { get; set; }
}
