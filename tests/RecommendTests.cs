/*
 * Tests the static RecommendGameManager against the files served under server/. Next points it at
 * the server and initializes it for one app id and type filter. It then collects every Refreshed
 * app into recommended while calling NextRecommend the given number of times, and detaches
 * afterward. It returns the shared field, so results accumulate until cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class RecommendTests
{
    static readonly AEServerStub server = new AEServerStub();

    readonly List<RecommendApp> recommended = new List<RecommendApp>();

    List<RecommendApp> Next(int appId, string[] types, int times)
    {
        RecommendGameManager.ServerUrl = server.Url;
        RecommendGameManager.Initialize(appId, types, true);
        RecommendGameManager.Current.Refreshed += recommended.Add;
        for (int i = 0; i < times; i++)
        {
            RecommendGameManager.Current.NextRecommend();
        }
        RecommendGameManager.Current.Refreshed -= recommended.Add;
        return recommended;
    }

    [Fact]
    public void OnlyAppsOfTheTypesAskedAndWithWeightAreRecommended()
    {
        Assert.All(Next(1, new[] { "Action" }, 5), app => Assert.Equal("Sky Racer", app.Name));
        Assert.Equal(5, recommended.Count);
        // The icon streams hold the served images byte for byte, and the app is marked Cached.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "server", "icons", "blank.png")), ((MemoryStream)recommended[0].IconTexture).ToArray());
        Assert.Equal(new FileInfo(Path.Combine(AppContext.BaseDirectory, "server", "icons", "blank346x200.png")).Length, recommended[0].Icon346x200Texture.Length);
        Assert.True(recommended[0].Cached);

        recommended.Clear();
        Assert.All(Next(1, new[] { "Puzzle" }, 20), app => Assert.Equal("Block Puzzle", app.Name));
        Assert.Same(recommended[19], RecommendGameManager.Current.Recommend);
        recommended.Clear();
        // A null type list allows every type, yet apps with Weight 0 are never raised.
        Assert.Contains(Next(1, null, 40), app => app.Type == "Action");
        Assert.DoesNotContain(recommended, app => app.Weight == 0);
    }

    [Fact]
    public void NothingToRecommendRaisesNothing()
    {
        // No app has type Racing and app id 2 has nothing to recommend, so Refreshed never fires.
        Assert.Empty(Next(1, new[] { "Racing" }, 3));
        Assert.Empty(Next(2, null, 3));
    }

    [Fact]
    public void AppDownloadOpensItsStorePage()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // AppDownload writes "OpenURL: " plus the store link for AppId to the console, captured
        // here.
        new RecommendApp { AppId = "6f8a1c2e-0000-4000-8000-000000000002" }.AppDownload(null, EventArgs.Empty);
        Console.SetOut(console);
        Assert.Equal("OpenURL: zune:navigate?appid=6f8a1c2e-0000-4000-8000-000000000002" + Environment.NewLine, output.ToString());
    }
}
