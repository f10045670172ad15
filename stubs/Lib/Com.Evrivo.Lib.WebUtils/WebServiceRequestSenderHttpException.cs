// Stand-in for Com.Evrivo.Lib.WebUtils: a server's non-success answer.
namespace Com.Evrivo.Lib.WebUtils.Exceptions;

public class WebServiceRequestSenderHttpException(string message, string httpResponseContent) : Exception(message)
{
    public string HttpResponseContent { get; } = httpResponseContent;
}
