/*
 * Asks the login controller for the current user's rights and loads the front-end client
 * configuration, caching it in ClientConfig. EnsureLoadFrontConfig fetches only while nothing is
 * stored, so callers can call it repeatedly. LoadFrontConfig always refetches and overwrites the
 * stored value.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

using Com.Evrivo.Lib.WebUtils;

using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Configs;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

using Eltavo.Miscellaneous.Attributes;

namespace Dravotra.Reports.Lib.WebServices;

[Service(ServiceLifetime.Singleton)]
public class LoginWebService : AbstractWebService
{
    public FrontClientConfig? ClientConfig { get; set; }
    /// <summary>
    /// A new identifier is generated for each instance when it is constructed.
    /// </summary>
    public string ID = Guid.NewGuid().ToString();

    public LoginWebService(NavigationManager navigationManager) : base("Login",navigationManager)
    { }

    public async Task<UserRight> GetConnexionStatus()
    {
        var sender = new WebServiceRequestSender<UserRight>(GetUriString("GetConnexionStatus"), HttpMethod.Get);
        sender.RequestConfigurator += ConfigureRequestMessage;
        var userRights = await sender.SendRequest();

        // A null response is replaced by a default UserRight, so callers never receive null.
        return userRights ?? new UserRight();
    }

    public async Task LoadFrontConfig()
    {
        var sender = new WebServiceRequestSender<FrontClientConfig>(GetUriString("GetClientConfig"), HttpMethod.Get);
        sender.RequestConfigurator += ConfigureRequestMessage;
        this.ClientConfig = await sender.SendRequest();
    }

    public async Task EnsureLoadFrontConfig()
    {
        // If the server returned null, ClientConfig stays null and the next call fetches again.
        if (ClientConfig is null)
        {
            await LoadFrontConfig();
        }
    }
}
