/*
 * bUnit tests of the favourite star on KpiBuilder tiles and of the KPIFavoris list, run against
 * the reports server through FavoriWebService. The constructor clears the server's favourites.
 * Each star test renders a VetusteDuParcElement tile and drives the star and its naming modal.
 * Server-side checks go through Held, because saves and deletions finish asynchronously.
 * CarLossFilter, from ReportsContext, is both the tiles' filter and the value the saved
 * SerializedFilter is compared with.
 */
using Bunit;
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.FormDatas;
using Dravotra.Reports.Commons.Models.ViewModels;
using Dravotra.Reports.Lib;
using Dravotra.Reports.Lib.Kpi;
using Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace Dravotra.Reports.Tests;

/// <summary>
/// The stand-in keeps one list of favourites, so these tests run one after the other, from an
/// empty list.
/// </summary>
public class FavoriteTests : ReportsContext
{
    /// <summary>
    /// The star's wrapper, found by its tooltip; the inner icon tells its state, fa-star-o when not
    /// a favourite and fa-star when it is.
    /// </summary>
    private const string Star = "div[title='Mettre en favori']";

    private readonly FavoriWebService _favoris;

    public FavoriteTests()
    {
        _favoris = Services.GetRequiredService<FavoriWebService>();
        // A constructor cannot await, so Result and Wait block here; every favourite left by an
        // earlier test is deleted before any test body runs.
        foreach (var favori in _favoris.GetFavoris().Result)
        {
            _favoris.RemoveFavori(favori.Id).Wait();
        }
    }

    private IRenderedComponent<KpiBuilder> RenderLoadedTile()
    {
        var cut = RenderTile(typeof(VetusteDuParcElement));
        cut.WaitForAssertion(() => cut.Find(Star));
        return cut;
    }

    /// <summary>
    /// The favourites the stand-in holds once their number is the one expected, the tiles' calls
    /// being asynchronous.
    /// </summary>
    private async Task<List<FavoriViewModel>> Held(int expected)
    {
        var held = await _favoris.GetFavoris();
        // Polls up to 50 more times at 100 ms, about five seconds, then returns the list as it is,
        // so a wrong count fails in the caller's assertion.
        for (int i = 0; i < 50 && held.Count != expected; i++)
        {
            await Task.Delay(100);
            held = await _favoris.GetFavoris();
        }
        return held;
    }

    [Fact]
    public async Task StarSavesTheTileWithItsFilterAndRemovesIt()
    {
        // Set before rendering so the saved filter carries a non-empty criterion to compare.
        CarLossFilter.Categorie = "Citadine";
        var cut = RenderLoadedTile();

        // The empty star opens the naming modal; its input gives the favourite's name and
        // .modal-valider saves it.
        cut.Find($"{Star} .fa-star-o").Click();
        cut.WaitForElement(".modal input").Change("Mes véhicules");
        cut.Find(".modal-valider").Click();

        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".modal")));
        var favori = Assert.Single(await Held(1));
        Assert.Equal("Mes véhicules", favori.Name);
        Assert.Equal(EDravotraTool.KpiCarLoss, favori.DravotraTool);
        Assert.Equal(typeof(VetusteDuParcElement).FullName, favori.KpiElementFullName);
        // The stored filter must equal Newtonsoft's serialisation of the live filter, the format
        // DeserializeFilter reads back.
        Assert.Equal(JsonConvert.SerializeObject(CarLossFilter), favori.SerializedFilter);
        Assert.NotNull(cut.Find($"{Star} .fa-star"));

        // Clicking the filled star removes the favourite with no modal.
        cut.Find(Star).Click();

        cut.WaitForAssertion(() => Assert.NotNull(cut.Find($"{Star} .fa-star-o")));
        Assert.Empty(await Held(0));
    }

    [Fact]
    public async Task CancellingLeavesNothingAndTurnsTheStarOff()
    {
        var cut = RenderLoadedTile();

        cut.Find(Star).Click();
        cut.WaitForElement(".modal-fermer").Click();

        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".modal")));
        Assert.NotNull(cut.Find($"{Star} .fa-star-o"));
        // With nothing saved the count is already zero, so Held returns at once and checks the
        // state right after the modal closed.
        Assert.Empty(await Held(0));
    }

    [Fact]
    public void NoStarWithoutTheRight()
    {
        // Rendered with an empty UserRight, whose Droits holds no EDroit.Favoris.
        var cut = Render<KpiBuilder>(p => p
            .AddCascadingValue("UserRight", new UserRight())
            .Add(b => b.DravotraTool, EDravotraTool.KpiCarLoss)
            .Add(b => b.TypeFullName, typeof(VetusteDuParcElement).FullName)
            .Add(b => b.Filter, CarLossFilter));

        // Waiting for chart points makes the missing star be checked on a loaded tile, not on one
        // still loading.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".apex-point")));
        Assert.Empty(cut.FindAll(Star));
    }

    [Fact]
    public async Task FilterEditReloadsTheTileAndTurnsTheStarOff()
    {
        var cut = RenderLoadedTile();
        cut.Find(Star).Click();
        cut.WaitForElement(".modal input").Change("Avant");
        cut.Find(".modal-valider").Click();
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".modal")));
        Assert.True(cut.Instance.IsFavori);
        var element = cut.FindComponent<VetusteDuParcElement>();
        // Kept to detect the reload by reference.
        var loaded = element.Instance.KpiData;

        // Only a property of the filter is set, inside the renderer's dispatcher; the tile must
        // notice the change and reload by itself.
        await cut.InvokeAsync(() => CarLossFilter.Motorisation = "Essence");

        // Each condition is awaited on its own: a new KpiData object, loaded data, then the empty
        // star.
        cut.WaitForAssertion(() => Assert.NotSame(loaded, element.Instance.KpiData));
        cut.WaitForAssertion(() => Assert.NotNull(element.Instance.KpiData));
        cut.WaitForAssertion(() => Assert.NotNull(cut.Find($"{Star} .fa-star-o")));
        Assert.Equal("Motorisation: Essence", cut.Find(".cadreGraphDetailFiltres").TextContent);
    }

    [Fact]
    public async Task KpiFavorisListsAndRemovesTheHeldFavourites()
    {
        await _favoris.AddFavori(new FavoriFormData
        {
            Name = "Flotte", Outil = EDravotraTool.KpiCarLoss, TypeFullName = typeof(TypologieDuParcElement).FullName,
            SerializedFilter = JsonConvert.SerializeObject(new Commons.Models.Filters.KpiCarLoss.KpiCarLossFilter { Motorisation = "Diesel" }),
        });
        await _favoris.AddFavori(new FavoriFormData
        {
            Name = "Notes", Outil = EDravotraTool.KpiAchatEvaluation, TypeFullName = typeof(NoteGlobaleElement).FullName,
            SerializedFilter = JsonConvert.SerializeObject(new Commons.Models.Filters.KpiAchatEvaluation.KpiAchatEvaluationFilter { Agence = "Lyon" }),
        });
        // Null until OnUpdate runs, so asserting true also proves the callback fired.
        bool? hasFavorites = null;

        // Without Outil the list shows every tool's favourites; the second list keeps only the
        // KpiAchatEvaluation ones.
        var all = Render<KPIFavoris>();
        var notes = Render<KPIFavoris>(p => p
            .Add(f => f.Outil, EDravotraTool.KpiAchatEvaluation)
            .Add(f => f.OnUpdate, kpi => { hasFavorites = kpi.HasFavorites; return Task.CompletedTask; }));

        all.WaitForAssertion(() => Assert.Equal(["Flotte", "Notes"], Texts(all, ".kpi-title")));
        Assert.Equal(["Motorisation: Diesel", "Agence: Lyon"], Texts(all, ".cadreGraphDetailFiltres"));
        notes.WaitForAssertion(() => Assert.Equal(["Notes"], Texts(notes, ".kpi-title")));
        Assert.True(hasFavorites);

        // Deleting from the filtered list raises OnUpdate again, now with HasFavorites false.
        notes.WaitForElement($"{Star} .fa-star").Click();

        notes.WaitForAssertion(() => Assert.Empty(notes.FindAll(".container-favoris-item")));
        Assert.False(hasFavorites);
        Assert.Equal(["Flotte"], (await Held(1)).Select(f => f.Name));
    }
}
