/*
 * Checks settings storage, the WURFL manager, the visit counters and the scheduled-job service,
 * each inside WebSite.Run. Settings are written through SettingsComp and read back after a
 * WebSite.WaitFor. Stats are counted on the Stat object held in application state. The job store
 * is read directly through ServiceData over a new DataContext.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.Components;
using LiteBlog.Components.Enums;
using LiteBlog.XmlLayer.Impl;
using Xunit;

namespace LiteBlog.Tests
{
    /// <summary>
    /// Settings, stats and scheduled jobs.
    /// </summary>
    public class SiteTests
    {
        [Fact]
        public void SettingsAreSavedAndUpdatedOneAtATime()
        {
            WebSite.Run(() =>
            {
                SettingsComp settings = ComponentFactory.SettingsComponent;
                Settings loaded = settings.Load();
                Assert.Equal("My Blog", loaded.Name);
                loaded.Skin = "Dark";
                Assert.Equal(MethodResult.SaveSettingsSuccess, settings.Save(loaded));
                WebSite.WaitFor(() => settings.Load().Skin == "Dark");

                // Values are indexed by each SettingType's integer value, so this array must match
                // the enum's order and count, with one Update per member.
                object[] values = { "Name", "Tagline", true, "~/logo.png", 5, "Light", "Asia/Kolkata", false, "log.txt", "Info", "token" };
                foreach (SettingType type in Enum.GetValues(typeof(SettingType)))
                {
                    Assert.Equal(MethodResult.SaveSettingsSuccess, settings.Update(type, values[(int)type]));
                }

                // Only the last setting, AccessToken, is waited for before all of them are read
                // back.
                WebSite.WaitFor(() => settings.Load().AccessToken == "token");
                Settings updated = settings.Load();
                object[] read = { updated.Name, updated.Tagline, updated.UseImage, updated.ImageUrl, updated.PostCount, updated.Skin,
                                  updated.Timezone, updated.CommentModeration, updated.LogFile, updated.LogLevel, updated.AccessToken };
                // ImageUrl is saved as ~/logo.png but loaded as /logo.png, so the expected value
                // changes here while the file keeps the tilde.
                values[(int)SettingType.ImageUrl] = "/logo.png";
                Assert.Equal(values, read);
                Assert.Contains("<ImageUrl>~/logo.png</ImageUrl>", File.ReadAllText(Path.Combine(ConfigComp.AppPath, "App_Data", "Settings.xml")));
            });
        }

        [Fact]
        public void WurflManagerIsBuiltFromTheDataFileOnceAndFailsWithoutIt()
        {
            WebSite.Run(() =>
            {
                SettingsComp settings = ComponentFactory.SettingsComponent;
                WURFL.IWURFLManager manager = settings.GetWurflManager();
                Assert.NotNull(manager);
                File.Delete(HttpContext.Current.Server.MapPath("~/App_Data/wurfl-latest.zip"));
                // GetWurflManager keeps the manager it built, returning the same instance after
                // the data file is gone. LoadWurflManager reads the file again and throws
                // FileNotFoundException.
                Assert.Same(manager, settings.GetWurflManager());
                Assert.Throws<FileNotFoundException>(() => settings.LoadWurflManager());
            });
        }

        [Fact]
        public void StatsCountInApplicationStateAndSurviveANewApplication()
        {
            WebSite.Run(() =>
            {
                StatComp stats = ComponentFactory.StatComponent;
                Stat stat = stats.Load();
                // Increments act on the Stat instance that Load returned, so the counts are read
                // off stat without reloading. ViewsThisMonth follows the hits, and feeds are keyed
                // by Stat.GetFeedKey of the current time.
                stats.IncrementHits();
                stats.IncrementHits();
                stats.IncrementVisits();
                stats.IncrementFeeds();
                stats.IncrementFeeds();
                Assert.Equal(2, stat.Hits);
                Assert.Equal(2, stat.ViewsThisMonth);
                Assert.Equal(1, stat.Visits);
                Assert.Equal(2, stat.Feeds[Stat.GetFeedKey(DateTime.UtcNow)]);

                stats.Save(stat);
                // Removing Stat from application state forces Load to read the saved copy, a new
                // object with the same counts.
                HttpContext.Current.Application.Remove("Stat");
                Stat loaded = stats.Load();
                Assert.NotSame(stat, loaded);
                Assert.Equal(new[] { 2, 2, 1 }, new[] { loaded.Hits, loaded.ViewsThisMonth, loaded.Visits });
                Assert.Equal(stat.Feeds, loaded.Feeds);
            });
        }

        [Fact]
        public void ServiceRunsADueJobAndNotAgainBeforeItsInterval()
        {
            WebSite.Run(() =>
            {
                ServiceData store = new ServiceData(new DataContext());
                // The first Run executes the PublishScheduled job and stamps LastUpdated with the
                // current time.
                ComponentFactory.ServiceComponent.Run();
                ServiceItem job = store.Load().Single();
                Assert.Equal("PublishScheduled", job.Method);
                Assert.True(DateTime.UtcNow - job.LastUpdated < TimeSpan.FromMinutes(1));

                // A second Run straight away leaves LastUpdated unchanged, because the job's
                // interval has not passed.
                ComponentFactory.ServiceComponent.Run();
                Assert.Equal(job.LastUpdated, store.Load().Single().LastUpdated);
            });
        }
    }
}
