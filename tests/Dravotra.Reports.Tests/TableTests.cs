/*
 * Tests that the detail tables act on the shared car-loss or evaluation filter. Selecting rows
 * writes their ids into the proxy, and any tile on that proxy reloads its data. The tests also
 * cover driver rows that expand to their vehicles, the consumption-gap filter and the
 * acceptance-report link.
 */
using Bunit;
using Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Microsoft.Extensions.DependencyInjection;

namespace Dravotra.Reports.Tests;

public class TableTests : ReportsContext
{
    [Fact]
    public async Task SelectedVehiclesNarrowTheSharedFilterAndReloadTheTiles()
    {
        // The tile is rendered before the table so that it is already subscribed to CarLossFilter
        // when the selection changes it.
        var tile = RenderTile(typeof(CoutIncidentElement));
        var table = Render<TableauVehiculeElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));
        tile.WaitForAssertion(() => Assert.NotNull(tile.FindComponent<CoutIncidentElement>().Instance.KpiData));
        // The reference is kept so that a reload can be detected by object identity.
        var loaded = tile.FindComponent<CoutIncidentElement>().Instance.KpiData;

        // Clicking a cell of the second row selects that vehicle, whose id is 2.
        await table.InvokeAsync(() => table.FindAll("tr.rz-data-row")[1].QuerySelector("td")!.Click());

        table.WaitForAssertion(() => Assert.Equal([2L], CarLossFilter.VehiculeIds!));
        // NotSame passes only once the tile has replaced its KpiData after the filter changed.
        tile.WaitForAssertion(() => Assert.NotSame(loaded, tile.FindComponent<CoutIncidentElement>().Instance.KpiData));
    }

    [Fact]
    public async Task SelectedDriversNarrowTheSharedFilterAndExpandToTheirVehicles()
    {
        var table = Render<TableauChauffeurElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));

        // The second cell of the third row selects driver 3.
        await table.InvokeAsync(() => table.FindAll("tr.rz-data-row")[2].QuerySelectorAll("td")[1].Click());
        table.WaitForAssertion(() => Assert.Equal([3L], CarLossFilter.ChauffeurIds!));

        // Only the drivers with vehicles expand.
        Assert.Equal(2, table.FindAll(".rz-row-toggler").Count);
        // Expanding the first driver with vehicles adds that driver's vehicle rows to the markup.
        await table.InvokeAsync(() => table.Find(".rz-row-toggler").Click());
        table.WaitForAssertion(() => Assert.Contains("EF-456-GH", table.Markup));
    }

    [Fact]
    public async Task ConsumptionGapKeepsTheRowsThatReachIt()
    {
        var table = Render<TableauChauffeurConsoElement>(p => p.Add(t => t.Filter, CarLossFilter));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));

        // Entering 10 leaves only the one row whose gap reaches 10 percent, and clearing the field
        // brings back all three.
        await table.InvokeAsync(() => table.Find("input[placeholder='δ Conso (%)']").Change("10"));
        table.WaitForAssertion(() => Assert.Equal(["Martin"], table.FindAll("tr.rz-data-row td:first-child").Select(td => td.TextContent.Trim())));

        await table.InvokeAsync(() => table.Find("input[placeholder='δ Conso (%)']").Change(""));
        table.WaitForAssertion(() => Assert.Equal(3, table.FindAll("tr.rz-data-row").Count));
    }

    [Fact]
    public async Task EyeOpensTheAcceptanceReportInANewTab()
    {
        // The front configuration is loaded before the table is rendered.
        await Services.GetRequiredService<LoginWebService>().EnsureLoadFrontConfig();
        var table = Render<EvaluationTableau>(p => p.Add(t => t.Filter, AchatEvaluationFilter));
        table.WaitForAssertion(() => Assert.Equal(2, table.FindAll(".fa-eye").Count));

        // The second eye opens the second row's report. The check is on the URL and the _blank
        // target passed to the JS open call.
        await table.InvokeAsync(() => table.FindAll(".fa-eye")[1].Click());

        table.WaitForAssertion(() => Assert.Equal(["pv/PV-102", "_blank"], JSInterop.VerifyInvoke("open").Arguments));
    }
}
