namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;

/// <summary>
/// Global note: green at 75 % or more, red below.
/// </summary>
public class NoteGlobaleData : NoteData
{
    public override IEnumerable<PieDataItem> GetPieDataItems() =>
        PieDataItems(Resultats.Count(r => r >= 75), "supérieur ou égal à 75%", "inférieur à 75%");
}
