using System;
using System.Collections.Generic;
using System.Net.Http;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Http;

using Com.Evrivo.Lib.WebUtils;
using Microsoft.Extensions.DependencyInjection;

namespace Dravotra.Reports.Lib.WebServices;


/// <summary>
/// Classe abstraite utilisée pour les WebServices qui pour communiquer avec le serveur
/// </summary>
public abstract class AbstractWebService : IWebService
{
    /// <summary>
    /// Every request path starts with the base address, then "Server", then the controller route.
    /// </summary>
    private const string _baseRoute = "Server";
    
    private readonly string _controllerRoute;
    private readonly NavigationManager _navigationManager;

    /// <summary>
    /// Static, so one value set by any component applies to all services; when null, the
    /// application's own base address is used.
    /// </summary>
    public static string? BaseUri { get; set; }

    private string _baseUri => BaseUri ?? _navigationManager.BaseUri;

    protected AbstractWebService(string controllerRoute, NavigationManager navigationManager)
    {
        _navigationManager = navigationManager;
        _controllerRoute = controllerRoute;
    }

    /// <summary>
    /// Retourne l'URI du serveur concerné par le controlleur du webService avec l'ajout de chemins complémentaires 
    /// </summary>
    /// <param name="path">Répertoire supplémentaires à inclure dans l'URI</param>
    /// <returns>Une chaine de catactères décrivant l'URI du serveur</returns>
    protected string GetUriString(params string[] path)
    {
        return GetUri(path).ToString();
    }

    /// <summary>
    /// Retourne l'URI du serveur concerné par le controlleur du webService avec l'ajout de chemins complémentaires 
    /// </summary>
    /// <param name="path">Répertoire supplémentaires à inclure dans l'URI</param>
    /// <returns>Une URI décrivant l'URI du serveur</returns>
    protected Uri GetUri(params string[] path)
    {
        List<string> elements = new List<string>
        {
            _baseUri,
            _baseRoute,
            _controllerRoute
        };
        elements.AddRange(path);
        return new Uri(System.IO.Path.Combine(elements.ToArray()));
    }

    /// <summary>
    /// Configure une requête HTTP à destination du serveur
    /// </summary>
    /// <param name="request">Requête HTTP</param>
    protected void ConfigureRequestMessage(HttpRequestMessage request)
    {
        // Cross-origin mode with credentials included, so the browser sends its cookies to a
        // server on another origin.
        request.SetBrowserRequestMode(BrowserRequestMode.Cors);
        request.SetBrowserRequestCredentials(BrowserRequestCredentials.Include);
    }
}
