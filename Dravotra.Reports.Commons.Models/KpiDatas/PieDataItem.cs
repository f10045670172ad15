/*
 * One pie slice; NoteData.PieDataItems makes them in pairs.
 */
namespace Dravotra.Reports.Commons.Models.KpiDatas;

public class PieDataItem
{
    public string Name { get; set; } = "";
    public int Value { get; set; }
    public string Color { get; set; } = "";
}
