using System.Reflection;
using Dravotra.Reports.Example;
using Dravotra.Reports.Lib.WebServices;
using Eltavo.Miscellaneous.Attributes;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Radzen;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<ReportsPage>("#app");

// Each web service is registered with the lifetime its [Service] attribute gives.
foreach (var service in new[] { typeof(FavoriWebService), typeof(LoginWebService), typeof(KpiDataWebService<,>) })
{
    builder.Services.Add(new ServiceDescriptor(service, service, service.GetCustomAttribute<ServiceAttribute>()!.Lifetime));
}
builder.Services.AddRadzenComponents();

AbstractWebService.BaseUri = builder.Configuration["ReportsServer"];
var host = builder.Build();
// EvaluationTableau reads the client configuration.
await host.Services.GetRequiredService<LoginWebService>().EnsureLoadFrontConfig();
await host.RunAsync();
