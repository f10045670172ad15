/*
 * Base class for detail lists tied to an ApexCharts chart. A selection event stores the clicked
 * point's X value, and FilteredData passes Data and that value to the subclass's Filter.
 * Deselecting clears the value, so Filter then receives null.
 */
using Dravotra.Reports.Commons.Models.KpiDatas;

using ApexCharts;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib.Kpi;

public abstract class AKpiDetails<T, TDetails> : ComponentBase
    where T : class
    where TDetails : class
{
    [Parameter] public abstract IEnumerable<TDetails> Data { get; set; }
    [Parameter] public abstract bool Visible { get; set; }

    protected IEnumerable<TDetails> FilteredData
    {
        // Recomputed on every read; no result is cached.
        get => Filter(Data, _selectedData);
        // Assigning replaces Data itself, not a filtered copy.
        set => Data = value;
    }
    
    private object? _selectedData { get; set; }

    public void OnSelectedData(SelectedData<T> selectedData)
    {
        if (!selectedData.IsSelected)
        {
            _selectedData = null;
            return;
        }

        _selectedData = selectedData.DataPoint.X;
    }

    public abstract IEnumerable<TDetails> Filter(IEnumerable<TDetails> data, object? filter);
}
