// Stand-in for Com.Evrivo.Lib.WebUtils: sends one HTTP request and reads its JSON answer.
using System.Globalization;
using System.Text;
using Com.Evrivo.Lib.WebUtils.Exceptions;
using Newtonsoft.Json;

namespace Com.Evrivo.Lib.WebUtils;

public class WebServiceRequestSender<T>
{
    private static readonly HttpClient _httpClient = new();

    private readonly string _uri;
    private readonly HttpMethod _method;
    private readonly Dictionary<string, object>? _parameters;

    /// <summary>
    /// Called on the request just before it is sent.
    /// </summary>
    public Action<HttpRequestMessage>? RequestConfigurator { get; set; }

    /// <param name="parameters">Sent in the query string.</param>
    public WebServiceRequestSender(string uri, HttpMethod method, Dictionary<string, object>? parameters = null)
    {
        _uri = uri;
        _method = method;
        _parameters = parameters;
    }

    public Task<T> SendRequest() => Send(null);

    public Task<T> SendRequestWithJsonBody(object body) =>
        Send(new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

    private async Task<T> Send(HttpContent? content)
    {
        string query = _parameters is { Count: > 0 }
            ? "?" + string.Join("&", _parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture) ?? "")))
            : "";
        using var request = new HttpRequestMessage(_method, _uri + query) { Content = content };
        RequestConfigurator?.Invoke(request);
        using var response = await _httpClient.SendAsync(request);
        string body = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            throw new WebServiceRequestSenderHttpException(_method + " " + _uri + " answered " + (int)response.StatusCode, body);
        }
        return JsonConvert.DeserializeObject<T>(body)!;
    }
}
