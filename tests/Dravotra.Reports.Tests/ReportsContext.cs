/*
 * Base class for the component tests. A stub reports server is started once and shared, and every
 * test context points the web services at it. It registers the services with the lifetimes they
 * declare, and it gives each test a pair of proxied filters (one per tool) that tiles and tables
 * share.
 */
using System.Globalization;
using System.Reflection;
using Bunit;
using com.evrivo.lib.proxy;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Lib.Kpi;
using Dravotra.Reports.Lib.WebServices;
using Dravotra.Reports.Stubs.Server;
using Dravotra.Utilisateurs.Models.Entities;
using Eltavo.Miscellaneous.Attributes;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Dravotra.Reports.Tests;

/// <summary>
/// Joins the library as the example host does, against the stand-in server on a loopback port.
/// </summary>
public abstract class ReportsContext : BunitContext
{
    /// <summary>
    /// Lazy means the server starts only once for the whole run. Port 0 lets the operating system
    /// pick a free port, and Urls then reports the address that was actually bound.
    /// </summary>
    private static readonly Lazy<string> ServerUri = new(() =>
    {
        var server = ReportsServer.Create(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning"]);
        // Blocks until the server is listening, so the first request cannot arrive too early.
        server.StartAsync().GetAwaiter().GetResult();
        return server.Urls.First() + "/";
    });

    /// <summary>
    /// These fields are per instance, so each test starts from empty filters. Every component of
    /// the same tool is handed the same proxy object.
    /// </summary>
    protected readonly IKpiCarLossFilter CarLossFilter = OnChangeProxy<IKpiCarLossFilter>.Create(new KpiCarLossFilter());
    protected readonly IKpiAchatEvaluationFilter AchatEvaluationFilter = OnChangeProxy<IKpiAchatEvaluationFilter>.Create(new KpiAchatEvaluationFilter());

    protected ReportsContext()
    {
        // Invariant culture keeps the number and date text that the tests compare stable on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        // BaseUri is static, so it is set again on each construction.
        AbstractWebService.BaseUri = ServerUri.Value;
        // Each type is registered as itself. KpiDataWebService<,> is registered as an open generic
        // so that any closed form can be resolved.
        foreach (var service in new[] { typeof(FavoriWebService), typeof(LoginWebService), typeof(KpiDataWebService<,>) })
        {
            // Each type must carry a ServiceAttribute, or the null-forgiving access throws.
            Services.Add(new ServiceDescriptor(service, service, service.GetCustomAttribute<ServiceAttribute>()!.Lifetime));
        }
        Services.AddRadzenComponents();
        // In Loose mode, JS calls that were not set up return default values instead of failing
        // the render.
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    /// <summary>
    /// Element types whose namespace ends in KpiCarLoss belong to that tool, and every other type
    /// is taken as KpiAchatEvaluation.
    /// </summary>
    protected static EDravotraTool ToolOf(Type element) =>
        element.Namespace!.EndsWith("KpiCarLoss") ? EDravotraTool.KpiCarLoss : EDravotraTool.KpiAchatEvaluation;

    /// <summary>
    /// A tile as a host places it: the element type's full name on the tool's shared filter.
    /// </summary>
    protected IRenderedComponent<KpiBuilder> RenderTile(Type element, bool showLegend = false) => Render<KpiBuilder>(p => p
        .Add(b => b.DravotraTool, ToolOf(element))
        .Add(b => b.TypeFullName, element.FullName)
        .Add(b => b.ShowLegend, showLegend)
        .Add(b => b.Filter, ToolOf(element) == EDravotraTool.KpiCarLoss ? CarLossFilter : AchatEvaluationFilter));

    /// <summary>
    /// Returns the trimmed text of every element that matches the selector, in document order.
    /// </summary>
    protected static string[] Texts<T>(IRenderedComponent<T> cut, string selector) where T : Microsoft.AspNetCore.Components.IComponent =>
        cut.FindAll(selector).Select(e => e.TextContent.Trim()).ToArray();
}
