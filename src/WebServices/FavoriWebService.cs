/*
 * Client for the server's "Favori" controller routes. It adds a favourite by posting form data as
 * JSON, deletes one by id, and lists the user's favourites, optionally filtered by tool. Every
 * request is configured by the base class for CORS with browser credentials included, so cookies
 * travel with cross-origin calls. Failures are written to the console and rethrown to the caller.
 */
using Dravotra.Reports.Commons.Models.FormDatas;
using Dravotra.Reports.Commons.Models.ViewModels;
using Dravotra.Utilisateurs.Models.Entities;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

using Com.Evrivo.Lib.WebUtils;
using Com.Evrivo.Lib.WebUtils.Exceptions;

using Eltavo.Miscellaneous.Attributes;

namespace Dravotra.Reports.Lib.WebServices;

[Service(ServiceLifetime.Singleton)]
public class FavoriWebService : AbstractWebService
{
    public FavoriWebService(NavigationManager navigationManager) : base("Favori", navigationManager)
    {}

    /// <summary>
    /// Returns the string the server sends back, deserialized by the request sender.
    /// </summary>
    public async Task<string> AddFavori(FavoriFormData formData)
    {
        var sender = new WebServiceRequestSender<string>(
            GetUriString("AddFavori"),
            HttpMethod.Post,
            null
        );
        sender.RequestConfigurator += ConfigureRequestMessage;
        try
        {
            return await sender.SendRequestWithJsonBody(formData);
        }
        catch (WebServiceRequestSenderHttpException e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            // A bare throw keeps the original stack trace. The more specific HTTP exception is
            // matched before the general catch, although both blocks do the same thing.
            throw;
        }
        catch(Exception e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
    }

    public async Task RemoveFavori(string favoriId)
    {
        var parameters = new Dictionary<string, object>();
        parameters["id"] = favoriId;
        var sender = new WebServiceRequestSender<string>(
            GetUriString("RemoveFavori"),
            HttpMethod.Delete,
            parameters
        );
        sender.RequestConfigurator += ConfigureRequestMessage;
        try
        {
            await sender.SendRequest();
        }
        catch (WebServiceRequestSenderHttpException e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
        catch(Exception e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
    }

    public async Task<List<FavoriViewModel>> GetFavoris(EDravotraTool? outil = null)
    {
        var parameters = new Dictionary<string, object>();
        if(outil is not null)
        {
            // The tool is sent as its underlying integer. When outil is null the request carries
            // no tool parameter at all.
            parameters["outil"] = (int)outil;
        }
        var sender = new WebServiceRequestSender<List<FavoriViewModel>>(
            GetUriString("GetFavorisUser"),
            HttpMethod.Get,
            parameters);
        sender.RequestConfigurator += ConfigureRequestMessage;
        try
        {
            return await sender.SendRequest();
        }
        catch (WebServiceRequestSenderHttpException e)
        {
            // Only this method also logs the HTTP response body.
            Console.WriteLine(e.HttpResponseContent);
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
        catch(Exception e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
    }
}
