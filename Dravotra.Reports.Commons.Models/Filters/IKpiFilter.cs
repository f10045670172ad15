namespace Dravotra.Reports.Commons.Models.Filters;

/// <summary>
/// Filter of an indicator; each tool has its own filter interface deriving from this one.
/// </summary>
public interface IKpiFilter
{
}
