// Stand-in for Com.Evrivo.Lib.WebUtils: marks a class that talks to a server.
namespace Com.Evrivo.Lib.WebUtils;

public interface IWebService
{
}
