/*
 * Checks that each of the thirteen tile element types, looked up by its full type name, gets a
 * tooltip text of its own, and that an unknown name throws.
 */
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;

namespace Dravotra.Reports.Tests;

public class InfoBulleHelperTests
{
    [Fact]
    public void EveryElementHasItsText()
    {
        Type[] elements =
        [
            typeof(RejetCo2Element), typeof(ConsoMoyElement), typeof(KmParcouruElement), typeof(CoutIncidentElement),
            typeof(ContraventionElement), typeof(TypologieDuParcElement), typeof(CompositionDuParcElement), typeof(VetusteDuParcElement),
            typeof(NoteGlobaleElement), typeof(NoteSecuriteElement), typeof(NoteEnvironnementElement),
            typeof(NoteQualiteOperationsElement), typeof(NotePratiquesCommercialesElement),
        ];

        var texts = elements.Select(e => InfoBulleHelper.GetInfoBulle(e.FullName!)).ToList();

        // The distinct count only matches the element count if no two elements share a text.
        Assert.Equal(elements.Length, texts.Distinct().Count());
        // Index 0 is RejetCo2Element, the first entry in the array.
        Assert.Contains("CO2", texts[0]);
        Assert.Throws<NotImplementedException>(() => InfoBulleHelper.GetInfoBulle("Dravotra.Reports.Lib.Kpi.Unknown"));
    }
}
