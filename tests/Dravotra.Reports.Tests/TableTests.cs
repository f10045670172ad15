using Bunit;
using Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Microsoft.Extensions.DependencyInjection;

namespace Dravotra.Reports.Tests;

public class TableTests : ReportsContext
{
    [Fact]
    public void SelectedVehiclesNarrowTheSharedFilterAndReloadTheTiles()
    {
        var tile = RenderTile(typeof(CoutIncidentElement));
        var table = Render<TableauVehiculeElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));
        tile.WaitForAssertion(() => Assert.NotNull(tile.FindComponent<CoutIncidentElement>().Instance.KpiData));
        var loaded = tile.FindComponent<CoutIncidentElement>().Instance.KpiData;

        table.FindAll("tr.rz-data-row")[1].QuerySelector("td")!.Click();

        Assert.Equal([2L], CarLossFilter.VehiculeIds!);
        tile.WaitForAssertion(() => Assert.NotSame(loaded, tile.FindComponent<CoutIncidentElement>().Instance.KpiData));
    }

    [Fact]
    public void SelectedDriversNarrowTheSharedFilterAndExpandToTheirVehicles()
    {
        var table = Render<TableauChauffeurElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));

        table.FindAll("tr.rz-data-row")[2].QuerySelectorAll("td")[1].Click();
        Assert.Equal([3L], CarLossFilter.ChauffeurIds!);

        // Only the drivers with vehicles expand.
        Assert.Equal(2, table.FindAll(".rz-row-toggler").Count);
        table.Find(".rz-row-toggler").Click();
        table.WaitForAssertion(() => Assert.Contains("EF-456-GH", table.Markup));
    }

    [Fact]
    public void ConsumptionGapKeepsTheRowsThatReachIt()
    {
        var table = Render<TableauChauffeurConsoElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));

        table.Find("input[placeholder='δ Conso (%)']").Change("10");
        table.WaitForAssertion(() => Assert.Equal(["Martin"], table.FindAll("tr.rz-data-row td:first-child").Select(td => td.TextContent.Trim())));

        table.Find("input[placeholder='δ Conso (%)']").Change("");
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));
    }

    [Fact]
    public async Task EyeOpensTheAcceptanceReportInANewTab()
    {
        await Services.GetRequiredService<LoginWebService>().EnsureLoadFrontConfig();
        var table = Render<EvaluationTableau>(p => p.Add(t => t.Filter, AchatEvaluationFilter));
        table.WaitForAssertion(() => Assert.Equal(2, table.FindAll(".fa-eye").Count));

        table.FindAll(".fa-eye")[1].Click();

        var open = JSInterop.VerifyInvoke("open");
        Assert.Equal(["pv/PV-102", "_blank"], open.Arguments);
    }
}
