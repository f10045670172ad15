using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;

/// <summary>
/// Results of the evaluations, in percent, for a category note: green above 33 %, red at 33 % or
/// below.
/// </summary>
public class NoteData : IKpiData<IKpiAchatEvaluationFilter>
{
    protected const string Vert = "#2E7D32";
    protected const string Rouge = "#C62828";

    public List<double> Resultats { get; set; } = new();

    /// <summary>
    /// Mean of the results, null when there is none.
    /// </summary>
    public double? Moyenne => Resultats.Count == 0 ? null : Resultats.Average();

    public virtual IEnumerable<PieDataItem> GetPieDataItems() =>
        PieDataItems(Resultats.Count(r => r > 33), "supérieur à 33%", "inférieur ou égal à 33%");

    /// <summary>
    /// Green count first, then red, which counts the other results.
    /// </summary>
    protected IEnumerable<PieDataItem> PieDataItems(int verts, string vert, string rouge) =>
    [
        new() { Name = "Vert : " + vert, Value = verts, Color = Vert },
        new() { Name = "Rouge : " + rouge, Value = Resultats.Count - verts, Color = Rouge },
    ];
}

public class NoteSecuriteData : NoteData
{
}

public class NoteEnvironnementData : NoteData
{
}

public class NoteQualiteOperationsData : NoteData
{
}

public class NotePratiquesCommercialesData : NoteData
{
}
