/*
 * Empty component class that only gathers the namespace imports shared by the library's Razor
 * components. It renders nothing and holds no state.
 */
using System.Net.Http;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;

using BlazorModals;

using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi;
using Dravotra.Reports.Lib.WebServices;
using ApexCharts;

namespace Dravotra.Reports.Lib;

public class _Imports : ComponentBase
{
}
