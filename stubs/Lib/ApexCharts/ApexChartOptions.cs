// Stand-in for Blazor-ApexCharts' options: the classes and enums the library sets. The stand-in
// chart keeps them and draws nothing from them.
namespace ApexCharts;

public enum SeriesType { Bar, Donut, Line, Pie, PolarArea, RadialBar }
/// <summary>
/// Blazor-ApexCharts' Curve also has Straight and Stepline; only Smooth exists here.
/// </summary>
public enum Curve { Smooth }
/// <summary>
/// The library's XAxisType also has Numeric.
/// </summary>
public enum XAxisType { Category, Datetime }

public class ApexChartOptions<TItem> where TItem : class
{
    public Chart Chart { get; set; } = new();
    public List<string>? Colors { get; set; }
    public Grid? Grid { get; set; }
    public Legend Legend { get; set; } = new();
    public Stroke? Stroke { get; set; }
    public Subtitle? Subtitle { get; set; }
    public Tooltip? Tooltip { get; set; }
    public XAxis? Xaxis { get; set; }
    public List<YAxis>? Yaxis { get; set; }
}

public class Chart
{
    public object? Width { get; set; }
    public object? Height { get; set; }
    public ChartSparkline Sparkline { get; set; } = new();
    public Toolbar? Toolbar { get; set; }
    public Selection? Selection { get; set; }
    public Zoom? Zoom { get; set; }
    public string? DefaultLocale { get; set; }
    public List<ChartLocale>? Locales { get; set; }
}

public class ChartSparkline { public bool? Enabled { get; set; } }
public class Toolbar { public bool? Show { get; set; } }
public class Zoom { public bool? Enabled { get; set; } }
public class Selection { public bool? Enabled { get; set; } public SelectionFill? Fill { get; set; } }
public class SelectionFill { public double? Opacity { get; set; } }
public class Legend { public bool? Show { get; set; } }
/// <summary>
/// Empty here, whereas the library's Subtitle carries Text, Align and style settings.
/// </summary>
public class Subtitle { }
public class Stroke { public Curve? Curve { get; set; } public double? Width { get; set; } }
public class Grid { public Padding? Padding { get; set; } }
public class Padding { public double? Left { get; set; } public double? Right { get; set; } }

public class Tooltip
{
    public TooltipStyle? Style { get; set; }
    public TooltipX? X { get; set; }
    public TooltipY? Y { get; set; }
}

public class TooltipStyle { public string? FontSize { get; set; } }
public class TooltipX { public string? Format { get; set; } }
public class TooltipY { public string? Formatter { get; set; } }

public class XAxis
{
    public XAxisType? Type { get; set; }
    public XAxisLabels Labels { get; set; } = new();
}

public class XAxisLabels { public bool? Show { get; set; } }

public class YAxis
{
    public bool? Show { get; set; }
    public bool? Opposite { get; set; }
    public int? DecimalsInFloat { get; set; }
    public string? SeriesName { get; set; }
    public AxisTitle? Title { get; set; }
    public YAxisLabels Labels { get; set; } = new();
}

public class YAxisLabels { public bool? Show { get; set; } }
public class AxisTitle { public string? Text { get; set; } public double? Rotate { get; set; } }

public class ChartLocale
{
    public string? Name { get; set; }
    public LocaleOptions? Options { get; set; }
}

public class LocaleOptions
{
    public List<string>? Months { get; set; }
    public List<string>? ShortMonths { get; set; }
    public List<string>? Days { get; set; }
    public List<string>? ShortDays { get; set; }
    public LocaleToolbar? Toolbar { get; set; }
}

public class LocaleToolbar { }
