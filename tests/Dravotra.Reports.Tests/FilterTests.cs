/*
 * Checks two things about the KPI filters: that a filter wrapped in a change proxy can be
 * serialised to JSON and read back by IKpiData as its concrete filter class, and that
 * GetDescription lists only the fields that carry a value.
 */
using com.evrivo.lib.proxy;
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Reports.Lib.Extensions;
using Newtonsoft.Json;

namespace Dravotra.Reports.Tests;

public class FilterTests
{
    /// <summary>
    /// An IKpiFilter with no members, used to show that GetDescription throws
    /// NotImplementedException for a filter type it does not handle.
    /// </summary>
    private class OtherFilter : IKpiFilter
    {
    }

    [Fact]
    public void DeserializeFilterReadsBackWhatAFavoriteStores()
    {
        // KpiBuilder.AddFavori serialises the host's filter, a change proxy.
        var carLoss = OnChangeProxy<IKpiCarLossFilter>.Create(new KpiCarLossFilter());
        carLoss.Motorisation = "Diesel";
        // The Select is lazy, so the value is only computed when serialisation enumerates it: ids
        // 1 and 2 times 10 give the 10 and 20 that are checked on the way back.
        carLoss.VehiculeIds = new List<long> { 1, 2 }.Select(id => id * 10);
        var achat = OnChangeProxy<IKpiAchatEvaluationFilter>.Create(new KpiAchatEvaluationFilter());
        achat.Fournisseurs = ["A"];
        achat.Note = 12.5;

        // The proxy object itself is serialised, not the inner filter, yet the checks below expect
        // the concrete filter class to come back.
        var carLossBack = IKpiData<IKpiCarLossFilter>.DeserializeFilter(JsonConvert.SerializeObject(carLoss));
        var achatBack = IKpiData<IKpiAchatEvaluationFilter>.DeserializeFilter(JsonConvert.SerializeObject(achat));

        Assert.IsType<KpiCarLossFilter>(carLossBack);
        Assert.Equal("Diesel", carLossBack.Motorisation);
        Assert.Equal([10L, 20L], carLossBack.VehiculeIds!);
        Assert.IsType<KpiAchatEvaluationFilter>(achatBack);
        Assert.Equal(["A"], achatBack.Fournisseurs!);
        Assert.Equal(12.5, achatBack.Note);
    }

    [Fact]
    public void DescriptionsListTheFieldsSet()
    {
        // VehiculeIds is an empty list, and the expected description leaves it out just as if it
        // were unset.
        IKpiFilter carLoss = new KpiCarLossFilter { Motorisation = "Diesel", ChauffeurIds = [1, 2], VehiculeIds = [] };
        IKpiFilter achat = new KpiAchatEvaluationFilter { TypesFournisseurs = ["T1", "T2"], Note = 3, Agence = "Lyon" };

        // A filter with nothing set describes itself as an empty string.
        Assert.Equal("", new KpiCarLossFilter().GetDescription());
        Assert.Equal("", new KpiAchatEvaluationFilter().GetDescription());
        Assert.Equal("Motorisation: Diesel, Chauffeurs: 2 sélectionné(s)", carLoss.GetDescription());
        // List fields show only their count, while Note shows its value after an upper-bound sign.
        Assert.Equal("Type: 2 sélectionné(s), Note ≤: 3, Agence: Lyon", achat.GetDescription());
        Assert.Throws<NotImplementedException>(() => new OtherFilter().GetDescription());
    }
}
