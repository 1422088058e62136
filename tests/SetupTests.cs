/*
 * Tests UserTrackingData's query string, persistence of named AEStateManager stores, AEPayment's
 * initialization checks and the PaymentType lists. The assembly attribute turns off parallel runs
 * for the whole assembly, so tests sharing static state such as AeAdContrl.Current or AEPayment
 * run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SetupTests
{
    [Fact]
    public void TrackingStringEscapesEveryFieldWithAndWithoutParam()
    {
        // Ticks lies five seconds ahead and the expected timegap is 0. The raw string contains no
        // & at all, so the separators are escaped along with the values.
        UserTrackingData data = new UserTrackingData { AppId = 7, DeviceId = "dev", Action = "Launch", Ticks = DateTime.Now.AddSeconds(5).Ticks };
        string plain = Uri.UnescapeDataString(data.ToString());
        Assert.StartsWith("appId=7&versionId=0&userId=&deviceId=dev&", plain);
        Assert.Contains("&action=Launch&timegap=0&", plain);
        Assert.DoesNotContain("param=", plain);
        Assert.DoesNotContain("&", data.ToString());

        // param appears between action and timegap only when set, and its own & survives one
        // unescape.
        data.Param = "a&b";
        Assert.Contains("&action=Launch&param=a&b&timegap=0&", Uri.UnescapeDataString(data.ToString()));
    }

    [Fact]
    public void SavedValuesSurviveARestart()
    {
        AEStateManager state = new AEStateManager("restart");
        // Clears first so values left on disk by an earlier run cannot reach the key list.
        state.Clear();
        state.Set("name", "Ada");
        state.Set("score", 42);
        state.Save();

        AEStateManager restarted = new AEStateManager("restart");
        Assert.True(restarted.Contains("score"));
        Assert.Equal(42, restarted.Get<int>("score"));
        Assert.Equal("Ada", restarted.Get<string>("name"));
        Assert.Equal(new[] { "name", "score" }, new AEStateManager("restart").AllKeys.OrderBy(key => key));

        // Saving a null value for one key removes that key from what a new instance loads.
        restarted.Set<string>("name", null);
        restarted.Save("name");
        Assert.False(new AEStateManager("restart").Contains("name"));
    }

    [Fact]
    public void RemoveAndClearReachTheFilesUnlessOnlyCache()
    {
        AEStateManager state = new AEStateManager("remove");
        state.Set("a", 1);
        state.Set("b", 2);
        state.Set("c", 3);
        state.Save();

        // With true, the same instance still finds "a", while removing "b" reaches what a fresh
        // instance reads. Clear behaves alike, and a full Clear deletes the store's folder under
        // __AEData.
        state.Remove("a", true);
        state.Remove("b");
        Assert.True(state.Contains("a"));
        Assert.False(new AEStateManager("remove").Contains("b"));

        state.Clear(true);
        Assert.Equal(3, state.Get<int>("c"));
        state.Clear();
        Assert.Empty(new AEStateManager("remove").AllKeys);
        Assert.False(Directory.Exists(Path.Combine("__AEData", "remove")));
    }

    [Fact]
    public void InitializeKeepsItsCultureAndChecksItsArguments()
    {
        // A second argument of 0 and a non-culture name are both rejected.
        Assert.Throws<ArgumentException>(() => AEPayment.Initialize("en-US", 0, 1, false));
        Assert.Throws<ArgumentException>(() => AEPayment.SetCultureInfo("english"));

        AEPayment.Initialize("zh-CN", 1, 2, true);
        Assert.Equal("zh-CN", AEPayment.CultureInfo);
        Assert.Same(AEStateManager.Shared, AEPayment.Storage);
        // Country and CountryCode stay en-US and us whatever culture Initialize gets.
        Assert.Equal("en-US", AEPayment.Country);
        Assert.Equal("us", AEPayment.CountryCode);
        Assert.True(AEPayment.Sandbox);
    }

    [Fact]
    public void PaymentListsAreTheirOwn()
    {
        Assert.Equal(9, PaymentType.AllPayments.Length);
        Assert.Contains(PaymentType.Microsoft, PaymentType.AllPayments);
        Assert.Equal(7, PaymentType.AEStorePayments.Length);
        Assert.DoesNotContain(PaymentType.Microsoft, PaymentType.AEStorePayments);
    }
}
