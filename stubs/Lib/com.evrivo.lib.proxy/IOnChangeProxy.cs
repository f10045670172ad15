// Stand-in for com.evrivo.lib.proxy: an object that tells when one of its properties is set.
namespace com.evrivo.lib.proxy;

public interface IOnChangeProxy
{
    void AddOnchangeEvent(Action action);
    void RemoveOnchangeEvent(Action action);
}
