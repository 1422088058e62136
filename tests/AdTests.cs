/*
 * Tests the shared AeAdContrl.Current. Each test re-initializes it with a settings file built by
 * Settings from Culture fragments and drives it through Refresh, Update, RequestFullScreenAD or
 * the pubcenter callbacks. It then compares the lines its handlers and LoadingFailed appended to
 * shown. The constructor attaches the handlers and Dispose detaches them, because the control
 * outlives each test instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class AdTests : IDisposable
{
    static readonly AEServerStub server = new AEServerStub();
    static readonly string ads = Path.Combine(AppContext.BaseDirectory, "ads", "ads.xml");

    readonly List<string> shown = new List<string>();
    readonly AeAdContrl control;

    public AdTests()
    {
        // Creates Current from the packaged settings before handlers are attached; the tests then
        // re-initialize it with their own settings.
        AeAdContrl.Initialize(Path.Combine(AppContext.BaseDirectory, "ads", "settings.xml"), ads, null);
        control = AeAdContrl.Current;
        // With a 0 by 0 size, which matches no dimension, the tests expect PubCenter to get the
        // 480x80 entry.
        control.Width = 0;
        control.Height = 0;
        // Unpauses in case an earlier test left the control paused, which would stop Update from
        // showing anything.
        control.OnApplicationPause(false);
        control.ShowpubcentAd += PubCenter;
        control.ADRefresh += Banner;
        control.FullScreenADRefresh += FullScreen;
        control.ClosedpubcenterAd += Closed;
        // Failures go into the same list as shown ads, so their order relative to each other can
        // be asserted.
        control.LoadingFailed = (type, ex) => shown.Add("failed " + type + " " + ex.Message);
    }

    public void Dispose()
    {
        control.ShowpubcentAd -= PubCenter;
        control.ADRefresh -= Banner;
        control.FullScreenADRefresh -= FullScreen;
        control.ClosedpubcenterAd -= Closed;
    }

    void PubCenter(object sender, otherAdEvent e) { shown.Add("pubcenter " + e.Appid + " " + e.UnitId); }
    void Banner(object sender, currentAd e) { shown.Add(e.adType + " " + e.clikUrl + " " + e.imageStream.Length); }
    void FullScreen(object sender, currentAd e) { shown.Add("full " + e.clikUrl + " " + e.imageStream.Length); }
    void Closed(object sender, EventArgs e) { shown.Add("closed"); }

    /// <summary>
    /// One culture entry has a full-screen probability and two weighted types, each naming AEAd as
    /// its alternate. PubCenter has a full-screen dimension, a 480x80 one given by Width/Height and
    /// a 300x50 one given by WidthSerialize/HeightSerialize. MobFox has no dimensions.
    /// </summary>
    static string Culture(string name, int fullScreen, int pubCenter, int aeAd)
    {
        return "<AEAdCultureDescriptor><CultureName>" + name + "</CultureName><FullScreenProbability>" + fullScreen + "</FullScreenProbability><AdProbabilities>"
            + "<AEAdProbability><AdTypeString>PubCenter</AdTypeString><AlternateAdTypeString>AEAd</AlternateAdTypeString><ProbabilityValue>" + pubCenter + "</ProbabilityValue><AdDimensions>"
            + "<AEAdDimension><AppID>app</AppID><SecondaryID>full</SecondaryID><IsFullScreen>true</IsFullScreen><Width>300</Width><Height>50</Height></AEAdDimension>"
            + "<AEAdDimension><AppID>app</AppID><SecondaryID>480x80</SecondaryID><Width>480</Width><Height>80</Height></AEAdDimension>"
            + "<AEAdDimension><AppID>app</AppID><SecondaryID>300x50</SecondaryID><WidthSerialize>300</WidthSerialize><HeightSerialize>50</HeightSerialize></AEAdDimension></AdDimensions></AEAdProbability>"
            + "<AEAdProbability><AdTypeString>MobFox</AdTypeString><AlternateAdTypeString>AEAd</AlternateAdTypeString><ProbabilityValue>" + aeAd + "</ProbabilityValue></AEAdProbability>"
            + "</AdProbabilities></AEAdCultureDescriptor>";
    }

    /// <summary>
    /// Writes a complete settings document to a new temp file and returns its path; Interval 30 and
    /// IntervalAfterFailed 10 are the values the Update test counts against.
    /// </summary>
    static string Settings(params string[] cultures)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "<AEAdSettings><Common><Interval>30</Interval><IntervalAfterFailed>10</IntervalAfterFailed></Common><CultureDescriptors>" + string.Concat(cultures) + "</CultureDescriptors></AEAdSettings>");
        return file;
    }

    [Fact]
    public void LocalBannerReachesADRefreshWithItsImage()
    {
        // Only MobFox has weight; the one expected ADRefresh is an AEAd banner carrying the
        // ads.xml click URL and all bytes of banner.png.
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 0, 3)), ads, null);
        control.Refresh();
        long size = new FileInfo(Path.Combine(AppContext.BaseDirectory, "ads", "banner.png")).Length;
        Assert.Equal(new[] { "AEAd zune:navigate?appid=6f8a1c2e-0000-4000-8000-000000000001 " + size }, shown);
    }

    [Fact]
    public void PubCenterGetsTheIdsOfTheBannerOfItsSize()
    {
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 1, 0)), ads, null);
        control.Width = 300;
        control.Height = 50;
        control.Refresh();
        // A 1 by 50 size matches no dimension, so the second ad uses 480x80.
        control.Width = 1;
        control.Refresh();
        Assert.Equal(new[] { "pubcenter app 300x50", "pubcenter app 480x80" }, shown);
    }

    [Fact]
    public void RemoteSettingsWinAndTheCultureFallsBackToDefault()
    {
        string local = Settings(Culture("en-US", 0, 1, 0));
        // The served document has fr-FR and default entries but no en-US, so the first Refresh is
        // expected to show the default entry's AEAd banner.
        server.SetAnswer("/ads/settings.xml", File.ReadAllText(Settings(Culture("fr-FR", 0, 1, 0), Culture("default", 0, 0, 1))));
        AeAdContrl.Initialize(local, ads, server.Url + "/ads/settings.xml");
        control.Refresh();
        Assert.Equal(ads, control.LocalAds);
        Assert.Equal(server.Url + "/ads/settings.xml", control.RemoteSettings);

        // The server answers 404 here, so the local en-US settings apply and PubCenter gets
        // 480x80.
        AeAdContrl.Initialize(local, ads, server.Url + "/ads/missing.xml");
        control.Refresh();
        Assert.Equal(2, shown.Count);
        Assert.StartsWith("AEAd ", shown[0]);
        Assert.Equal("pubcenter app 480x80", shown[1]);
    }

    [Fact]
    public void UpdateShowsAtOnceThenAtItsIntervals()
    {
        // Points the ads at an image that does not exist, so every AEAd load fails through
        // LoadingFailed.
        string broken = Path.GetTempFileName();
        File.WriteAllText(broken, File.ReadAllText(ads).Replace("banner.png", "missing.png"));
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 0, 1)), broken, null);
        // Update(0) shows at once and fails. A further 9 stays under IntervalAfterFailed 10, and 1
        // more reaches it and retries.
        control.Update(0);
        control.Update(9);
        Assert.Single(shown);
        Assert.StartsWith("failed AEAd ", shown[0]);
        control.Update(1);
        Assert.Equal(2, shown.Count);

        // After a success the 30 interval applies: 29 shows nothing, the 100 passed while paused
        // does not count, and 1 more after unpausing reaches 30.
        control.pubcenterScuess();
        control.Update(29);
        control.OnApplicationPause(true);
        control.Update(100);
        Assert.Equal(2, shown.Count);
        control.OnApplicationPause(false);
        control.Update(1);
        Assert.Equal(3, shown.Count);

        // RemoveAll raises ClosedpubcenterAd and stops Update until Initialize runs again; the
        // good ads then show at 0 and again at 29 plus 1.
        control.RemoveAll();
        control.Update(100);
        Assert.Equal("closed", shown[3]);
        Assert.Equal(4, shown.Count);
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 0, 1)), ads, null);
        control.Update(0);
        control.Update(29);
        Assert.Equal(5, shown.Count);
        control.Update(1);
        Assert.Equal(6, shown.Count);
    }

    [Fact]
    public void FullScreenShowsOnlyWithItsProbabilityUnlessForced()
    {
        // With probability 0 only the forced request shows; with 100 the plain request shows too.
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 1, 0)), ads, null);
        control.RequestFullScreenAD();
        Assert.Empty(shown);
        control.RequestFullScreenAD(100, 100, true);
        AeAdContrl.Initialize(Settings(Culture("en-US", 100, 1, 0)), ads, null);
        control.RequestFullScreenAD();
        long size = new FileInfo(Path.Combine(AppContext.BaseDirectory, "ads", "fullscreen.png")).Length;
        Assert.Equal(new[] { "full zune:navigate?appid=6f8a1c2e-0000-4000-8000-000000000002 " + size, "full zune:navigate?appid=6f8a1c2e-0000-4000-8000-000000000002 " + size }, shown);
    }

    [Fact]
    public void PubCenterErrorShowsItsAlternateAtOnce()
    {
        AeAdContrl.Initialize(Settings(Culture("en-US", 0, 1, 0)), ads, null);
        // The error is logged as a PubCenter failure and the AEAd alternate follows without
        // waiting for Update.
        control.pubcenterError(new Exception("no fill"));
        Assert.Equal(2, shown.Count);
        Assert.Equal("failed PubCenter no fill", shown[0]);
        Assert.StartsWith("AEAd ", shown[1]);
    }
}
