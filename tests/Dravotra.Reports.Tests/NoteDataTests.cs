/*
 * Checks how note results are split into green and red pie slices, and how the mean is taken. Two
 * thresholds are covered, one for the global note and one for the category notes.
 */
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;

namespace Dravotra.Reports.Tests;

public class NoteDataTests
{
    /// <summary>
    /// Gives the slice values in pie order, green first and red second.
    /// </summary>
    private static int[] Counts(NoteData data) => data.GetPieDataItems().Select(i => i.Value).ToArray();

    [Fact]
    public void GlobalNoteIsGreenFrom75Percent()
    {
        // 74.99 falls in red, while 75 and 90 are green, so the result is [2, 1].
        var data = new NoteGlobaleData { Resultats = [74.99, 75, 90] };

        Assert.Equal([2, 1], Counts(data));
        Assert.StartsWith("Vert", data.GetPieDataItems().First().Name);
    }

    [Fact]
    public void CategoryNoteIsGreenAbove33Percent()
    {
        // 33 does not pass the strict threshold, so 33 and 10 are red and only 33.01 is green,
        // giving [1, 2].
        var data = new NoteSecuriteData { Resultats = [33, 33.01, 10] };

        Assert.Equal([1, 2], Counts(data));
        Assert.StartsWith("Rouge", data.GetPieDataItems().Last().Name);
    }

    [Fact]
    public void MoyenneIsTheMeanAndNullWithoutResults()
    {
        // The mean of 40 and 60 is 50, and with no results Moyenne is null rather than 0, while
        // the pie still returns two slices of zero.
        Assert.Equal(50, new NoteData { Resultats = [40, 60] }.Moyenne);
        Assert.Null(new NoteData().Moyenne);
        Assert.Equal([0, 0], Counts(new NoteGlobaleData()));
    }
}
