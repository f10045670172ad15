
/*
 * Loads the current user's saved favourites, optionally limited to one tool. Each favourite is
 * rendered as a KpiBuilder built from its stored KPI type name and its deserialized filter.
 * Initialization can point every web service at another server by setting the shared static base
 * URI before the fetch. After the load, and after each removal, the OnUpdate delegate receives
 * this component so a parent can read HasFavorites.
 */
using Dravotra.Reports.Commons.Models.ViewModels;
using Dravotra.Reports.Lib.Extensions;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi;
using Dravotra.Reports.Lib.WebServices;

using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib;

public class KPIFavoris : ComponentBase
{
    #region Parameters

    [Parameter] public EDravotraTool? Outil { get; set; }
    [Parameter] public string? UrlKpi { get; set; }

    [Parameter] public OnUpdateDelegate? OnUpdate { get; set; }

    #endregion

    #region Properties

    public delegate Task OnUpdateDelegate(KPIFavoris kpi);

    private List<FavoriViewModel> Favoris { get; set; } = new List<FavoriViewModel>();

    /// <summary>
    /// Stays false until the initial fetch completes, because the list starts empty.
    /// </summary>
    public bool HasFavorites => Favoris.Any();

    [Inject] private FavoriWebService _favoriWebService { get; set; }

    #endregion


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-favoris");
        foreach (var favori in Favoris)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container-favoris-item");

            // Only the two known tools get a deserialized filter. Any other tool yields null,
            // which is passed on to KpiBuilder unchanged.
            IKpiFilter? filter = favori.DravotraTool switch
            {
                EDravotraTool.KpiCarLoss => IKpiData<IKpiCarLossFilter>.DeserializeFilter(favori.SerializedFilter),
                EDravotraTool.KpiAchatEvaluation => IKpiData<IKpiAchatEvaluationFilter>.DeserializeFilter(favori.SerializedFilter),
                _ => null
            };

            builder.OpenComponent<KpiBuilder>(4);
            builder.AddComponentParameter(5, "DravotraTool", favori.DravotraTool);
            // The lambda captures the loop's current favori, so each KpiBuilder removes its own
            // Id.
            builder.AddComponentParameter(6, "OnFavoriClick", EventCallback.Factory.Create(this, () => OnFavoriRemoved(favori.Id)));
            builder.AddComponentParameter(7, "FavoriId", favori.Id);
            builder.AddComponentParameter(8, "IsFavori", true);
            builder.AddComponentParameter(9, "Name", favori.Name);
            builder.AddComponentParameter(10, "ShowOptions", true);
            builder.AddComponentParameter(11, "TypeFullName", favori.KpiElementFullName);
            builder.AddComponentParameter(12, "Filter", filter);
            builder.CloseComponent();

            builder.CloseElement();
        }
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        if(UrlKpi is not null)
        {
            // BaseUri is static on AbstractWebService, so this changes the server address for
            // every web service instance, not just the favourite one.
            AbstractWebService.BaseUri = UrlKpi;
        }
        
        Favoris = await _favoriWebService.GetFavoris(Outil);
        if(OnUpdate is not null)
        {
            await OnUpdate(this);
        }
    }

    /// <summary>
    /// RemoveAll runs before the first await, so the rerender that the event callback triggers
    /// already reflects the removal. Every entry with that Id is dropped from the local list.
    /// </summary>
    private async void OnFavoriRemoved(string favoriId)
    {
        Favoris.RemoveAll(f => f.Id == favoriId);
        if(OnUpdate is not null)
        {
            await OnUpdate(this);
        }
    }

}
