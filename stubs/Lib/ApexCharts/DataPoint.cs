// Stand-in for Blazor-ApexCharts: a point of a series and its selection.
namespace ApexCharts;

public class DataPoint<TItem>
{
    public object? X { get; set; }
    public decimal? Y { get; set; }
}

public class SelectedData<TItem>
{
    public bool IsSelected { get; set; }
    public DataPoint<TItem> DataPoint { get; set; } = default!;
}
