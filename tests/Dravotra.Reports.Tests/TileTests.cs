/*
 * Renders each tile type through KpiBuilder against the stub server's data and checks what the
 * tile shows. This covers chart points, note counts and averages, narrowing the detail grid by
 * clicking a point, the full-screen view, and unsubscribing from the shared filters on disposal.
 * Every tile comes from RenderTile, so it sits on the same proxy filter as the other tiles of its
 * tool.
 */
using System.Reflection;
using Bunit;
using com.evrivo.lib.proxy;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Microsoft.AspNetCore.Components;

namespace Dravotra.Reports.Tests;

public class TileTests : ReportsContext
{
    /// <summary>
    /// The month labels as they render under invariant culture, month first.
    /// </summary>
    private const string Jan = "01/01/2026 00:00:00", Feb = "02/01/2026 00:00:00", Mar = "03/01/2026 00:00:00";

    /// <summary>
    /// Each string lists the chart points in render order, with the series one after another. For
    /// example, RejetCo2Element has two series of three months each, making six points.
    /// </summary>
    [Theory]
    [InlineData(typeof(RejetCo2Element), $"{Jan}: 310|{Feb}: 290|{Mar}: 250|{Jan}: 290|{Feb}: 305|{Mar}: 260")]
    [InlineData(typeof(ConsoMoyElement), $"{Jan}: 6.0|{Feb}: 6|{Jan}: 6.5|{Feb}: 6.2|{Jan}: 7.0|{Feb}: 6.8")]
    [InlineData(typeof(KmParcouruElement), $"{Jan}: 1200|{Feb}: 1400|{Jan}: 3600|{Feb}: 4200|{Jan}: 3000|{Feb}: 3900")]
    [InlineData(typeof(CoutIncidentElement), "Responsable: 1500.5|Non resposable: 800")]
    [InlineData(typeof(ContraventionElement), "Vitesse: 4|Stationnement: 0|Vitesse: 2|Stationnement: 2")]
    [InlineData(typeof(TypologieDuParcElement), "Diesel: 2|Electrique: 1")]
    [InlineData(typeof(CompositionDuParcElement), "Loueur Ouest: 2|Calrivik: 1")]
    [InlineData(typeof(VetusteDuParcElement), "2 à 5 ans: 2|Moins de 2 ans: 1")]
    public void CarLossTileShowsItsPoints(Type element, string points)
    {
        var cut = RenderTile(element);

        // The expected string is split on '|' and compared, in order, with the trimmed text of
        // each .apex-point.
        cut.WaitForAssertion(() => Assert.Equal(points.Split('|'), Texts(cut, ".apex-point")));
    }

    /// <summary>
    /// The global note uses a 75 percent threshold and the category notes use 33 percent. The
    /// average is shown with two decimals and a percent sign.
    /// </summary>
    [Theory]
    [InlineData(typeof(NoteGlobaleElement), "Vert : supérieur ou égal à 75%: 3|Rouge : inférieur à 75%: 1", "76.25%")]
    [InlineData(typeof(NoteSecuriteElement), "Vert : supérieur à 33%: 1|Rouge : inférieur ou égal à 33%: 2", "34.33%")]
    [InlineData(typeof(NoteEnvironnementElement), "Vert : supérieur à 33%: 2|Rouge : inférieur ou égal à 33%: 0", "55.00%")]
    [InlineData(typeof(NoteQualiteOperationsElement), "Vert : supérieur à 33%: 2|Rouge : inférieur ou égal à 33%: 2", "41.75%")]
    [InlineData(typeof(NotePratiquesCommercialesElement), "Vert : supérieur à 33%: 1|Rouge : inférieur ou égal à 33%: 1", "65.00%")]
    public void EvaluationTileShowsItsCountsAndAverage(Type element, string points, string moyenne)
    {
        var cut = RenderTile(element);

        cut.WaitForAssertion(() => Assert.Equal(points.Split('|'), Texts(cut, ".apex-point")));
        // This runs after the wait, since the average is in place once the points have rendered.
        Assert.Equal("Note moyenne : " + moyenne, cut.Find(".note-moyenne").TextContent);
    }

    /// <summary>
    /// rows is the number of detail rows shown before any chart point is selected.
    /// </summary>
    [Theory]
    [InlineData(typeof(RejetCo2Element), 4)]
    [InlineData(typeof(ConsoMoyElement), 3)]
    [InlineData(typeof(KmParcouruElement), 3)]
    [InlineData(typeof(CoutIncidentElement), 3)]
    [InlineData(typeof(ContraventionElement), 3)]
    [InlineData(typeof(TypologieDuParcElement), 3)]
    [InlineData(typeof(CompositionDuParcElement), 3)]
    [InlineData(typeof(VetusteDuParcElement), 3)]
    public void ChartPointNarrowsTheDetailGrid(Type element, int rows)
    {
        // In the shipped data, two detail rows match each chart's first point.
        var cut = RenderTile(element, showLegend: true);
        cut.WaitForAssertion(() => Assert.Equal(rows, cut.FindAll("tr.rz-data-row").Count));

        // The first click narrows the grid to the rows for that point, and clicking the same point
        // again clears the selection.
        cut.Find(".apex-point").Click();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tr.rz-data-row").Count));

        cut.Find(".apex-point").Click();
        cut.WaitForAssertion(() => Assert.Equal(rows, cut.FindAll("tr.rz-data-row").Count));
    }

    [Fact]
    public void FullScreenShowsTheTileWithItsLegendAndFilter()
    {
        // The filter is set before rendering so that its description can appear in the full-screen
        // frame.
        CarLossFilter.Motorisation = "Diesel";
        var cut = RenderTile(typeof(TypologieDuParcElement));
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".apex-point")));
        // The info icon's title is the tooltip text for the element's full type name.
        Assert.Equal(InfoBulleHelper.GetInfoBulle(typeof(TypologieDuParcElement).FullName!), cut.Find(".fa-info-circle").GetAttribute("title"));
        // No full-screen modal exists until the button is clicked.
        Assert.Empty(cut.FindAll(".modal-fullscreen"));

        cut.Find("div[title='Plein écran']").Click();

        // The modal shows the detail grid even though the tile was rendered without its legend.
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".modal-fullscreen tr.rz-data-row").Count));
        Assert.Equal(["Diesel: 2", "Electrique: 1"], Texts(cut, ".modal-fullscreen .apex-point"));
        // The frame's text matches the filter's GetDescription output for the one field that is
        // set.
        Assert.Equal("Motorisation: Diesel", cut.Find(".modal-fullscreen .cadreGraphDetailFiltres").TextContent);
    }

    /// <summary>
    /// Renders every tile and every table on the two shared filters, disposes them all, and then
    /// expects no handler to be left on either proxy.
    /// </summary>
    [Fact]
    public async Task RemovedTilesAndTablesStopListeningToTheSharedFilters()
    {
        Type[] tiles =
        [
            typeof(RejetCo2Element), typeof(ConsoMoyElement), typeof(KmParcouruElement), typeof(CoutIncidentElement),
            typeof(ContraventionElement), typeof(TypologieDuParcElement), typeof(CompositionDuParcElement), typeof(VetusteDuParcElement),
            typeof(NoteGlobaleElement), typeof(NoteSecuriteElement), typeof(NoteEnvironnementElement),
            typeof(NoteQualiteOperationsElement), typeof(NotePratiquesCommercialesElement),
        ];
        // ToList renders every tile before any wait begins.
        foreach (var cut in tiles.Select(element => RenderTile(element)).ToList())
        {
            // The star shows once KpiBuilder has its rights, and so has subscribed.
            cut.WaitForAssertion(() => { cut.Find(".apex-point"); cut.Find("div[title='Mettre en favori']"); });
        }
        // The tables subscribe to the same two proxies as the tiles.
        IRenderedComponent<IComponent>[] tables =
        [
            Render<TableauVehiculeElement>(p => p.Add(t => t.Filter, CarLossFilter)),
            Render<TableauChauffeurElement>(p => p.Add(t => t.Filter, CarLossFilter)),
            Render<TableauChauffeurConsoElement>(p => p.Add(t => t.Filter, CarLossFilter)),
            Render<EvaluationTableau>(p => p.Add(t => t.Filter, AchatEvaluationFilter)),
        ];
        foreach (var table in tables)
        {
            table.WaitForAssertion(() => Assert.NotEmpty(table.FindAll("tr.rz-data-row")));
        }

        // Disposes every component rendered in this context.
        await DisposeComponentsAsync();

        // A single handler left behind would leave the delegate non-null.
        Assert.Null(Listeners(CarLossFilter));
        Assert.Null(Listeners(AchatEvaluationFilter));
    }

    /// <summary>
    /// What the change proxy calls on each edit of the filter.
    /// </summary>
    private static Delegate? Listeners<T>(T filter) where T : class =>
        (Delegate?)typeof(OnChangeProxy<T>).GetField("_onchange", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(filter);
}
