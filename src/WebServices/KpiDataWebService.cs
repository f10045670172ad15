/*
 * Fetches KPI data of type T from the "KpiData" controller. The GET parameters are T's full type
 * name, its assembly name, the JSON-serialized filter and a details flag, so the request names the
 * exact type it expects back. The response is deserialized into T.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;

using Com.Evrivo.Lib.WebUtils;

using Eltavo.Miscellaneous.Attributes;
using Microsoft.Extensions.DependencyInjection;
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.KpiDatas;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dravotra.Reports.Lib.WebServices;

[Service(ServiceLifetime.Singleton)]
public class KpiDataWebService<T,F> : AbstractWebService where T : class, IKpiData<F> where F : IKpiFilter
{
    public KpiDataWebService(NavigationManager navigationManager) : base("KpiData",navigationManager)
    {}

    public async Task<T> GetKpiData(F kpiFilter, bool details)
    {
        var type = typeof(T);
        // A null filter is sent as the empty JSON object "{}", not as "null".
        var serializedFilter = kpiFilter == null ? "{}" : JsonConvert.SerializeObject(kpiFilter);
        var parameters = new Dictionary<string, object>()
        {
            {"typeNameKpiData",type.FullName},
            {"assembly",type.Assembly.FullName},
            {"kpiFilterJson",serializedFilter},
            {"details",details}
        };
        
        var sender = new WebServiceRequestSender<T>(GetUriString("TakeKpiData"), HttpMethod.Get, parameters);
        sender.RequestConfigurator += ConfigureRequestMessage;
        // Unlike the favourite service, this method catches nothing, so request errors reach the
        // caller directly.
        return await sender.SendRequest();
    }
}
