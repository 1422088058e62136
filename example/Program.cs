/*
 * Runs each library feature in turn from Main against an AEServerStub, handing its Url to the
 * store listing, ad settings and recommendation calls and printing every result to the console.
 * All of these calls sit inside the server's using block, so they happen before it is disposed.
 * Storage is shown by saving under one name and reading back through a second manager built with
 * that same name. Payment and ad handlers are attached before the calls that could raise them, so
 * anything raised is printed.
 */
using System;
using System.IO;
using System.Linq;
using AE_Unity3d_Library;

/// <summary>
/// 示例：游戏一方，对着替身服务器调用每项功能并打印结果
/// </summary>
public static class Program
{
    public static void Main()
    {
        using (AEServerStub server = new AEServerStub())
        {
            Console.WriteLine("AE server stand-in: " + server.Url);

            // 追踪数据
            UserTrackingData tracking = new UserTrackingData { AppId = 1, VersionId = 1, UserId = "player", DeviceId = WinPhoneTools.DeviceId, DeviceName = WinPhoneTools.DeviceName, DeviceManufacturer = WinPhoneTools.DeviceManufacturer, DeviceFirmwareVersion = WinPhoneTools.DeviceFirmwareVersion, DeviceHardwareVersion = WinPhoneTools.DeviceHardwareVersion, CellularMobileOperator = WinPhoneTools.CellularMobileOperator, Platform = WinPhoneTools.Platform, OSVersion = WinPhoneTools.OSVersion, NetworkType = WinPhoneTools.NetworkType, MemorySize = WinPhoneTools.MemorySize, Country = WinPhoneTools.CountryCode, Action = "Launch", Ticks = DateTime.Now.Ticks };
            Console.WriteLine("Tracking: " + tracking);

            // 存储
            AEStateManager state = new AEStateManager("example");
            state.Set("player", "Ada");
            state.Set("level", 7);
            // Save runs before a second manager with the same name "example" is built, so the
            // values and keys printed below come from that new instance, not from the first one.
            state.Save();
            AEStateManager restarted = new AEStateManager("example");
            Console.WriteLine("Storage after restart: player={0}, level={1}, keys={2}", restarted.Get<string>("player"), restarted.Get<int>("level"), string.Join(",", restarted.AllKeys));

            // 支付
            AEPayment.Initialize("en-US", 1, 1, true);
            Console.WriteLine("Payment: culture={0}, country={1}, code={2}", AEPayment.CultureInfo, AEPayment.Country, AEPayment.CountryCode);
            // The handler is attached before either ExpressCheckout call, so any completion those
            // calls raise is printed.
            AEPayment.TransactionCompleted += (sender, e) => Console.WriteLine("Bought: " + string.Join(", ", e.Products.Select(p => p.Store + " " + p.ProductId + " " + p.Name)));

            // ServerUrl is set before LoadProductListings, so the listing request is built from
            // the stub's address.
            AEStorePayment.ServerUrl = server.Url;
            AEStorePayment.LoadProductListings(ok => Console.WriteLine("AE store listing ({0}): {1}", ok, string.Join(", ", AEStorePayment.products.Values.Select(i => i.Id + " " + i.Name))));
            AEPayment.ExpressCheckout(StoreType.AEStore, PaymentType.Paypal, "101");
            AEPayment.Current_Activated();
            Console.WriteLine("AE store: nothing bought (unpaid), 101 delivered: " + AEPayment.CheckDurableProduct(StoreType.AEStore, "101"));

            MSIAPPayment.LoadProducts(ok => Console.WriteLine("Windows Phone Store listing ({0}): {1}", ok, string.Join(", ", MSIAPPayment.products.Values.Select(l => l.ProductId + " " + l.Name + " " + l.ProductType))));
            AEPayment.ExpressCheckout(StoreType.MSIAP, PaymentType.Microsoft, "FullGame");
            Console.WriteLine("Windows Phone Store: unpaid, FullGame licensed: " + AEPayment.CheckDurableProduct(StoreType.MSIAP, "FullGame"));

            // 广告
            AeAdContrl.Initialize(Path.Combine(AppContext.BaseDirectory, "ads", "settings.xml"), Path.Combine(AppContext.BaseDirectory, "ads", "ads.xml"), server.Url + "/ads/settings.xml");
            // Size and handlers are set on the shared Current instance, which exists only after
            // Initialize has run.
            AeAdContrl ads = AeAdContrl.Current;
            ads.Width = 480;
            ads.Height = 80;
            ads.ShowpubcentAd += (sender, e) => Console.WriteLine("Banner: PubCenter {0} {1}", e.Appid, e.UnitId);
            ads.ADRefresh += (sender, e) => Console.WriteLine("Banner: {0} {1} ({2} bytes)", e.adType, e.clikUrl, e.imageStream.Length);
            ads.FullScreenADRefresh += (sender, e) => Console.WriteLine("Full screen: {0} {1} ({2} bytes)", e.adType, e.clikUrl, e.imageStream.Length);
            ads.LoadingFailed = (type, ex) => Console.WriteLine("Ad failed: {0} {1}", type, ex.Message);
            // Four ticks of 15 are passed to Update, printing 0, 15, 30 and 45 seconds; any banner
            // refresh or failure raised during them reaches the handlers wired above.
            for (int tick = 0; tick < 4; tick++)
            {
                Console.WriteLine("Ad tick {0}s", tick * 15);
                ads.Update(15);
            }
            ads.RequestFullScreenAD(true);

            // 推荐游戏
            RecommendGameManager.ServerUrl = server.Url;
            RecommendGameManager.Initialize(1, new string[] { "Puzzle", "Action" }, true);
            RecommendGameManager.Current.Refreshed += app => Console.WriteLine("Recommended: {0} ({1}), icons {2} and {3} bytes", app.Name, app.Type, app.IconTexture.Length, app.Icon346x200Texture.Length);
            // The first NextRecommend runs after Refreshed is attached, so every recommendation
            // raised here is printed.
            RecommendGameManager.Current.NextRecommend();
            RecommendGameManager.Current.NextRecommend();
            // AppDownload is called directly as an event handler, with a null sender and empty
            // arguments.
            RecommendGameManager.Current.Recommend.AppDownload(null, EventArgs.Empty);
        }
    }
}
