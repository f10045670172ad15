// Stand-in for com.evrivo.lib.proxy: wraps an object behind its interface T, forwards every call
// to it and raises the change event after each property set.
using System.Reflection;

namespace com.evrivo.lib.proxy;

public class OnChangeProxy<T> : DispatchProxy, IOnChangeProxy where T : class
{
    private T _target = default!;
    private Action? _onchange;

    public static T Create(T target)
    {
        T proxy = DispatchProxy.Create<T, OnChangeProxy<T>>();
        ((OnChangeProxy<T>)(object)proxy)._target = target;
        return proxy;
    }

    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        object? result = targetMethod!.Invoke(_target, args);
        if (targetMethod.IsSpecialName && targetMethod.Name.StartsWith("set_"))
        {
            _onchange?.Invoke();
        }
        return result;
    }

    public void AddOnchangeEvent(Action action) => _onchange += action;

    public void RemoveOnchangeEvent(Action action) => _onchange -= action;
}
