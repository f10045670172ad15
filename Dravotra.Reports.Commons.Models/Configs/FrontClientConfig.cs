namespace Dravotra.Reports.Commons.Models.Configs;

public class FrontClientConfig
{
    /// <summary>Address of an acceptance report, with "{id}" standing for its id.</summary>
    public string VisualisationPvUrl { get; set; } = "";
}
