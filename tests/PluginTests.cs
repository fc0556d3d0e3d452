/*
 * Drives AppPlugin against a local HTML site through a file URI, writing the session's settings
 * directly before each run. Run zeroes the list and next-page waits. When there is no detail wait,
 * it polls IsProcessing every 50 ms for up to 10 s. Otherwise it returns at once, so the caller
 * can act mid-run. Counts reads the insert, update and ignore counters in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Obsalin;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// The path climbs four folders from the test output directory, and the Uri turns it into a
    /// file URI against which relative links resolve.
    /// </summary>
    private static readonly string Site = new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site/index.html"))).AbsoluteUri;

    private static AppPlugin NewPlugin(string id = "1")
    {
        return new AppPlugin(new Account { Code = "test", Id = id }, null);
    }

    private static AppSession Run(AppPlugin plugin, string urls, string filter, bool onlyPhone, string format = "", int detail = 0)
    {
        AppSession session = plugin.FrmPlugin.Session;
        AppSettings cfg = session.Cfg;
        cfg.FilterUrls = urls;
        cfg.FilterPhoneInitial = filter;
        cfg.IsSaveOnlyHasPhone = onlyPhone;
        cfg.PhoneFormat = format;
        cfg.IntervalListMin = cfg.IntervalListMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
        cfg.IntervalDetailMin = cfg.IntervalDetailMax = detail;
        // Start is expected to hand back an already completed task while the work continues on its
        // own thread.
        Assert.True(plugin.Start().IsCompleted);
        for (int i = 0; i < 200 && session.IsProcessing && detail == 0; i++)
            Thread.Sleep(50);
        return session;
    }

    private static int[] Counts(AppSession session)
    {
        return new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored };
    }

    [Fact]
    public void NameJoinsCodeAndId()
    {
        string name = NewPlugin("42").Name();
        Assert.StartsWith("test", name);
        Assert.EndsWith("42", name);
    }

    [Fact]
    public void RunsFollowNextPageAndCountAds()
    {
        AppPlugin plugin = NewPlugin();
        // Filter "3" with phones required keeps two of the four ads across two pages and formats
        // their numbers with "+39 {0}".
        AppSession session = Run(plugin, Site, "3", true, "+39 {0}");
        Assert.False(session.IsProcessing);
        Assert.Equal(2, session.Page);
        Assert.Equal(4, session.Targets.Count);
        Assert.Equal(new[] { "+39 3331112222", "+39 3472223333" }, session.Results.Select(r => r.Phone));
        Assert.Equal("Bilocale in centro", session.Results[0].Title);
        Assert.Equal(new[] { 2, 0, 2 }, Counts(session));

        // The second run keeps all four ads, including the one without a phone. The two URLs kept
        // earlier count as updates, and the counters accumulate to 4, 2, 2.
        Run(plugin, Site, "", false);
        Assert.Equal(new[] { "3331112222", "065551234", "3472223333", null }, session.Results.Select(r => r.Phone));
        Assert.Equal(new[] { 4, 2, 2 }, Counts(session));

        plugin.ResetCount();
        Assert.Equal(new[] { 0, 0, 0 }, Counts(session));
    }

    [Fact]
    public void PageThatCannotLoadIsLoggedAndEndsRun()
    {
        // The failing first URL ends the run, so the valid second URL is never visited.
        AppSession session = Run(NewPlugin(), Site.Replace("index", "missing") + ";" + Site, "", false);
        Assert.False(session.IsProcessing);
        Assert.Empty(session.Results);
        Assert.StartsWith("Error", session.Logs.Last().Message);
    }

    [Fact]
    public void SavedSettingsAreLoadedForSameAccount()
    {
        string id = Guid.NewGuid().ToString();
        // A unique id gives a fresh settings file, which Start saves and a new plugin for the same
        // id reads back.
        Run(NewPlugin(id), Site, "3;8", true);
        AppSettings cfg = NewPlugin(id).FrmPlugin.Session.Cfg;
        Assert.Equal(Site, cfg.FilterUrls);
        Assert.True(cfg.IsSaveOnlyHasPhone);
    }

    [Fact]
    public void StopClosesWorkingFormAndEndsRun()
    {
        AppPlugin plugin = NewPlugin();
        // With a one-second detail wait, Stop lands while the worker sleeps, so at most one ad is
        // reached before its IsDisposed check, and 2500 ms covers the sleep and that download.
        AppSession session = Run(plugin, Site, "", false, "", 1);
        plugin.Stop();
        Assert.True(plugin.FrmPlugin.IsDisposed);
        Thread.Sleep(2500);
        Assert.False(session.IsProcessing);
        Assert.True(session.Targets.Count <= 1);
    }
}
