// Stand-in for com.evrivo.lib.BlazorComponents: base of the inputs, bound through
// Value/ValueChanged.
using Microsoft.AspNetCore.Components;

namespace com.evrivo.lib.BlazorComponents.Components.Inputs;

public abstract class AComponentBase<T> : ComponentBase
{
    public delegate void OnChangeMethod();

    [Parameter] public T? Value { get; set; }
    [Parameter] public EventCallback<T?> ValueChanged { get; set; }
    [Parameter] public OnChangeMethod? OnChange { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public string? Style { get; set; }

    /// <summary>
    /// ValueChanged is raised first, so OnChange finds the new value stored by the parent.
    /// </summary>
    protected async Task SetValue(T? value)
    {
        Value = value;
        await ValueChanged.InvokeAsync(value);
        OnChange?.Invoke();
    }
}
