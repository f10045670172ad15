/*
 * Tests the NavigationManager extensions against a manager that records the target address instead
 * of navigating.
 */
using Dravotra.Reports.Front.Client.Extensions;
using Microsoft.AspNetCore.Components;

namespace Dravotra.Reports.Tests;

public class NavigationManagerExtentTests
{
    /// <summary>
    /// NavigateToCore stores the URI it is given, so a test can compare the exact string that
    /// NavigateTo produced.
    /// </summary>
    private class RecordingNavigationManager : NavigationManager
    {
        public string? NavigatedTo { get; private set; }

        /// <summary>
        /// Initialize needs an absolute base URI and a current URI under that base.
        /// </summary>
        public RecordingNavigationManager(string uri) => Initialize("http://host/", uri);

        protected override void NavigateToCore(string uri, bool forceLoad) => NavigatedTo = uri;
    }

    /// <summary>
    /// In each case the old callbackUri and id are dropped, whatever the case of the parameter name
    /// (Id, ID, iD), the other parameters keep their order, and callbackUri and then id are
    /// appended. For example, page?callbackUri=old&amp;Id=1&amp;b=2 becomes
    /// page?b=2&amp;callbackUri=back&amp;id=3.
    /// </summary>
    [Theory]
    [InlineData("page?callbackUri=old&Id=1&b=2", "page?b=2&callbackUri=back&id=3")]
    [InlineData("page?ID=1&b=2&callbackUri=old", "page?b=2&callbackUri=back&id=3")]
    [InlineData("page?b=2&iD=1", "page?b=2&callbackUri=back&id=3")]
    [InlineData("page", "page?callbackUri=back&id=3")]
    public void NavigateToWithCallbackReplacesParametersAndKeepsTheQueryWellFormed(string uri, string expected)
    {
        var navigationManager = new RecordingNavigationManager("http://host/current");

        navigationManager.NavigateToWithCallback(uri, "back", false, new KeyValuePair<string, string>("id", "3"));

        Assert.Equal(expected, navigationManager.NavigatedTo);
    }

    [Fact]
    public void QueryParameterReadsTheCurrentAddress()
    {
        // QueryParameter reads from the current address given here, not from the base URI.
        var navigationManager = new RecordingNavigationManager("http://host/page?id=7&callbackUri=x");

        Assert.Equal("7", navigationManager.QueryParameter("id"));
        // A parameter that is absent gives null, not an empty string.
        Assert.Null(navigationManager.QueryParameter("missing"));
    }
}
