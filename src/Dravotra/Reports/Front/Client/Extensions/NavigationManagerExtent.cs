using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using System.Web;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;


namespace Dravotra.Reports.Front.Client.Extensions;

/// <summary>
/// Extension helpers that read query parameters and build navigation links carrying a callbackUri
/// return address.
/// </summary>
public static class NavigationManagerExtent
{
    public static void NavigateToNewTab(this NavigationManager navigationManager, IJSRuntime jSRuntime, string uri) =>
        jSRuntime.InvokeVoidAsync("open", uri, "_blank");

    public static NameValueCollection QueryParameters(this NavigationManager navigationManager) =>
        HttpUtility.ParseQueryString(new Uri(navigationManager.Uri).Query);
    
    public static string? QueryParameter(this NavigationManager navigationManager, string key) =>
        navigationManager.QueryParameters()[key];
    
    /// <summary>
    /// The callback is added first, then each parameter in order; a later parameter with the same
    /// name replaces an earlier one. Null or blank uri gives an empty href.
    /// </summary>
    public static void NavigateToWithCallback(this NavigationManager navigationManager, string uri, string? callbackUri = null, bool forceLoad = false, params KeyValuePair<string, string>[] parameters)
    {
        string href = AddCallbackUriToHref(navigationManager, uri, callbackUri) ?? "";
        foreach (var param in parameters)
        {
            href = navigationManager.AddUriParameterToHref(href, param.Key, param.Value) ?? "";
        }
        navigationManager.NavigateTo(href, forceLoad);
    }


    // Cette méthode ajoute un parmètre dans l'url d'une navigation, comme si on le tapais manuellement, par exemple "maison.fr?parameter=value"
    // Si le paramètre est déjà renseigné, alors on l'écrase
    private static string? AddUriParameterToHref(this NavigationManager navigationManager, string? uri, string parameter, string value)
    {
        if (string.IsNullOrWhiteSpace(uri))
        {
            return null;
        }

        string result = uri;
        string regexedParameter = "";
        
        // On construit un regex qui ne vérifiant pas la casse des caractères
        foreach (char c in parameter)
        {
            // Builds a case-insensitive class per character, so "id" becomes "[Ii][Dd]" and
            // matches ID, Id or id.
            regexedParameter += "[" + c.ToString().ToUpper() + c.ToString().ToLower() + "]";
        }
        
        // The pattern keeps the ? or & before the pair and drops the & after it, so "page?a=1&b=2"
        // with parameter "a" becomes "page?b=2"; a separator is then appended before the new pair.
        result = Regex.Replace(result, "(?<=[?&])" + regexedParameter + "=[^&]*&?", "");
        if (!result.EndsWith('?') && !result.EndsWith('&'))
        {
            if (result.Contains('?'))
            {
                result += "&";
            }
            else
            {
                result += "?";
            }
        }
        result += UrlEncoder.Default.Encode(parameter) + "=" + UrlEncoder.Default.Encode(value);
        return result;
    }

    // Cette méthode ajoute le paramètre déstiné au callback d'une navigation, comme si on le tapais manuellement, par exemple "maison.fr?callbackUri=[...]"
    // Si le callback est déjà renseigné, alors on l'écrase
    private static string? AddCallbackUriToHref(NavigationManager navigationManager, string? uri, string? callBackUri = null)
    {
        if (string.IsNullOrWhiteSpace(uri))
        {
            return null;
        }

        string result = uri;
        result = Regex.Replace(result, "(?<=[?&])[cC][Aa][Ll][Ll][Bb][Aa][Cc][Kk][Uu][Rr][Ii]=[^&]*&?", "");
        if (!result.EndsWith('?') && !result.EndsWith('&'))
        {
            if (result.Contains('?'))
            {
                result += "&";
            }
            else
            {
                result += "?";
            }
        }
        // With no callBackUri given, the current page address is used so the target page can
        // return here.
        result += "callbackUri=" + UrlEncoder.Default.Encode(callBackUri ?? navigationManager.Uri);
        
        return result;
    }


}
