using Dravotra.Reports.Commons.Models.Filters;
using Newtonsoft.Json;

namespace Dravotra.Reports.Commons.Models.KpiDatas;

/// <summary>
/// Data of one indicator, computed by the reports server for a filter of type F.
/// </summary>
public interface IKpiData<F> where F : IKpiFilter
{
    /// <summary>
    /// Reads a filter written with JsonConvert.SerializeObject back into the class that implements
    /// F in the models.
    /// </summary>
    static F DeserializeFilter(string serializedFilter)
    {
        var filterClass = typeof(F).Assembly.GetTypes().Single(t => t.IsClass && typeof(F).IsAssignableFrom(t));
        return (F)JsonConvert.DeserializeObject(serializedFilter, filterClass)!;
    }
}
