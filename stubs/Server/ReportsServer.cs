// Stand-in for the reports server. Computing the indicators from the fleet and evaluation
// databases is beyond this library: each data type is answered with what the data file (setting
// DataFile) holds under its full name, and favourites are kept in memory.
using System.Text.Json.Nodes;
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Configs;
using Dravotra.Reports.Commons.Models.FormDatas;
using Dravotra.Reports.Commons.Models.ViewModels;

namespace Dravotra.Reports.Stubs.Server;

public static class ReportsServer
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.AddCors();
        var app = builder.Build();
        // The library sends its requests in CORS mode with credentials.
        app.UseCors(cors => cors.SetIsOriginAllowed(_ => true).AllowAnyHeader().AllowAnyMethod().AllowCredentials());

        var userRight = app.Configuration.GetSection("UserRight").Get<UserRight>() ?? new UserRight();
        var clientConfig = app.Configuration.GetSection("ClientConfig").Get<FrontClientConfig>() ?? new FrontClientConfig();
        var kpiDatas = JsonNode.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, app.Configuration["DataFile"]!)))!;
        var favoris = new List<FavoriViewModel>();

        app.MapGet("Server/Login/GetConnexionStatus", () => userRight);
        app.MapGet("Server/Login/GetClientConfig", () => clientConfig);

        app.MapGet("Server/KpiData/TakeKpiData", (string typeNameKpiData, string kpiFilterJson, bool details) =>
        {
            app.Logger.LogInformation("{Type} (details: {Details}) for the filter {Filter}", typeNameKpiData, details, kpiFilterJson);
            return kpiDatas[typeNameKpiData] is { } kpiData
                ? Results.Content(kpiData.ToJsonString(), "application/json")
                : Results.NotFound();
        });

        app.MapPost("Server/Favori/AddFavori", (FavoriFormData formData) =>
        {
            var favori = new FavoriViewModel
            {
                Id = Guid.NewGuid().ToString(),
                Name = formData.Name,
                DravotraTool = formData.Outil,
                SerializedFilter = formData.SerializedFilter,
                KpiElementFullName = formData.TypeFullName,
            };
            lock (favoris) favoris.Add(favori);
            return Results.Json(favori.Id);
        });
        app.MapDelete("Server/Favori/RemoveFavori", (string id) =>
        {
            lock (favoris) favoris.RemoveAll(f => f.Id == id);
        });
        app.MapGet("Server/Favori/GetFavorisUser", (int? outil) =>
        {
            lock (favoris) return favoris.Where(f => outil is null || (int)f.DravotraTool == outil).ToList();
        });

        return app;
    }
}
