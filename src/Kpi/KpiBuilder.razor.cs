/*
 * Wraps the KPI builders with favourite handling and keeps the favourite state in step with the
 * filter. On start-up it loads the user rights from the login service when none were cascaded,
 * then subscribes to filter changes so that any edit clears IsFavori; Dispose unsubscribes the
 * same stored delegate. Toggling the favourite either opens the naming modal, whose confirm
 * handler saves the serialized filter and keeps the returned id, or removes the favourite by its
 * current id. Update forwards a refresh to whichever builder is rendered.
 */
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Dravotra.Utilisateurs.Models.Entities;
using BlazorModals.Constantes;
using BlazorModals.GenericModals;
using com.evrivo.lib.BlazorComponents.Components.Buttons;
using com.evrivo.lib.BlazorComponents.Components.Container;
using com.evrivo.lib.BlazorComponents.Components.Inputs;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;

namespace Dravotra.Reports.Lib.Kpi;

public partial class KpiBuilder : ComponentBase, IDisposable
{
    #region Properties

    /// <summary>
    /// When no value is cascaded, OnInitializedAsync fills this from the login service before
    /// subscribing to filter changes.
    /// </summary>
    [CascadingParameter(Name="UserRight")]
    public UserRight UserRight { get; set; }
    
    [Parameter]
    public EDravotraTool DravotraTool { get; set; }
    
    [Parameter]
    public EventCallback OnFavoriClick { get; set; }

    [Parameter]
    public string? TypeFullName { get; set; }
    
    [Parameter]
    public IKpiFilter Filter { get; set; }
    
    [Parameter]
    public string? Name { get; set; }
    
    [Parameter]
    public bool IsFavori { get; set; }
    
    [Parameter]
    public bool ShowLegend { get; set; }
    
    [Parameter]
    public string? FavoriId { get; set; }
    
    [Parameter]
    public string? BaseUri { get; set; }
    
    [Parameter]
    public bool ShowFavori { get; set; } = true;
    
    [Parameter]
    public bool ShowOptions { get; set; } = true;
    
    [Parameter]
    public bool ShowDetails { get; set; } = true;
    
    [Parameter]
    public bool ShowInfoBulle { get; set; } = true;

    #region KpiElements references

    private KpiCarLossBuilder? _kpiCarLossBuilder { get; set; }
    private KpiAchatEvaluation.KpiAchatEvaluationBuilder? _kpiAchatEvaluationBuilder { get; set; }

    #endregion

    /// <summary>
    /// Both favourite handlers call this modal without a null check, so it must be set before they
    /// run.
    /// </summary>
    private FormModal _addFavoriFormModal;
    private FormModal _fullscreenFormModal;
    private string? _newFavoriName { get; set; }
    #endregion

    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        IOnChangeProxy? onchangeFilter = Filter as IOnChangeProxy;
        if (UserRight == null)
        {
            UserRight = await _loginWebService.GetConnexionStatus();
        }
        // Any filter edit means the view no longer matches the saved favourite, so the favourite
        // state is cleared, and shown, whoever made the edit.
        onchangeFilter?.AddOnchangeEvent(_onchange = () =>
        {
            this.IsFavori = false;
            InvokeAsync(StateHasChanged);
        });
    }

    /// <summary>
    /// Kept so that Dispose passes the same delegate instance that was registered.
    /// </summary>
    private Action _onchange;

    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

    /// <summary>
    /// Only the builder for the current DravotraTool is rendered, so the other reference stays null.
    /// </summary>
    public virtual void Update()
    {
        _kpiCarLossBuilder?.Update();
        _kpiAchatEvaluationBuilder?.Update();
    }
    
    #region Handler / Binder
    private async Task OnFavoriChanged()
    {
        // A new favourite is asked for when IsFavori is set or no id exists yet; otherwise the
        // current id is removed.
        if (IsFavori || string.IsNullOrWhiteSpace(FavoriId))
        {
            await _addFavoriFormModal.Show();
            StateHasChanged();
        }
        else
        {
            if (BaseUri != null)
            {
                // BaseUri is a static member here, so the value stays set for every later use of
                // AbstractWebService.
                AbstractWebService.BaseUri = BaseUri;
            }
            await FavoriWebService.RemoveFavori(FavoriId);
        }
        await OnFavoriClick.InvokeAsync();
    }

    private async Task AnnulerAddFavori()
    {
        await _addFavoriFormModal.Hide();
        // Cancelling puts IsFavori back to false so the toggle no longer shows a favourite.
        IsFavori = false;
        StateHasChanged();
    }
    
    private async Task AddFavori()
    {
        // The filter is stored as its JSON serialization, together with the type name, the chosen
        // name and the tool.
        string id = await this.FavoriWebService.AddFavori(new()
        {
            TypeFullName = this.TypeFullName, 
            Name = _newFavoriName, 
            SerializedFilter = JsonConvert.SerializeObject(this.Filter), 
            Outil = this.DravotraTool
        });
        // Keeping the returned id lets a later toggle take the removal branch of OnFavoriChanged
        // for this favourite.
        this.FavoriId = id;
        await _addFavoriFormModal.Hide();
    }
    #endregion Handler / Binder
}
