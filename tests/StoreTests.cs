/*
 * Tests AEPayment with two backends: AEStorePayment, which reads listings and purchases from the
 * server, and MSIAPPayment, which works through the MSIAP wrapper. The constructor resets the
 * static state every test relies on: app 1 in sandbox, empty storage, no included or excluded ids
 * for either store, the server URL and an empty purchase list. It then collects delivered products
 * into bought. Dispose detaches the handler and restores unpaid MSIAP purchases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MSIAPWrapper;
using Xunit;

public class StoreTests : IDisposable
{
    static readonly AEServerStub server = new AEServerStub();

    readonly List<Product> bought = new List<Product>();

    public StoreTests()
    {
        AEPayment.Initialize("en-US", 1, 1, true);
        AEPayment.Storage.Clear();
        AEPayment.SetProductIds(StoreType.AEStore, null);
        AEPayment.SetExceptProductIds(StoreType.AEStore, null);
        AEPayment.SetProductIds(StoreType.MSIAP, null);
        AEPayment.SetExceptProductIds(StoreType.MSIAP, null);
        AEStorePayment.ServerUrl = server.Url;
        // The server keeps answers across tests, so this undoes the purchase list set by the
        // delivery test.
        server.SetAnswer("/store/1/purchased.xml", "<ArrayOfItem />");
        AEPayment.TransactionCompleted += Completed;
    }

    void Completed(object sender, TransactionCompletedEventArgs e)
    {
        bought.AddRange(e.Products);
    }

    public void Dispose()
    {
        AEPayment.TransactionCompleted -= Completed;
        MSIAP.PurchasesPaid = false;
    }

    [Fact]
    public void AEStoreListingKeepsAndDropsTheIdsSet()
    {
        bool answer = false;
        // Excluding 102 leaves 101 and 103. Adding an include list of 102 and 103 then leaves only
        // 103, so an excluded id stays out even when included.
        AEPayment.SetExceptProductIds(StoreType.AEStore, new[] { "102" });
        AEStorePayment.LoadProductListings(ok => answer = ok);
        Assert.True(answer);
        Assert.Equal(new[] { 101, 103 }, AEStorePayment.products.Keys.OrderBy(id => id));
        Assert.Equal(2, AEStorePayment.products[101].GoodsList.Count);

        AEPayment.SetProductIds(StoreType.AEStore, new[] { "102", "103" });
        AEStorePayment.LoadProductListings(ok => answer = ok);
        Assert.Equal(new[] { 103 }, AEStorePayment.products.Keys);
    }

    [Fact]
    public void AEStoreListingAnswersFalseWhenTheServerCannotBeRead()
    {
        bool? answer = null;
        // Nothing is served under /missing, so the callback gets false.
        AEStorePayment.ServerUrl = server.Url + "/missing";
        AEStorePayment.LoadProductListings(ok => answer = ok);
        Assert.False(answer);
    }

    [Fact]
    public void CheckoutOpensTheServersPageForThePayment()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Both open the server's checkout page with payment, product, app, device and sandbox
            // as query values; PaypalCheckout with true uses payment_creditcard.
            AEPayment.ExpressCheckout(StoreType.AEStore, PaymentType.Alipay, "101");
            AEStorePayment.PaypalCheckout("102", true);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(PaymentType.Alipay, AEPayment.CurrentPayment);
        Assert.Equal(
            "OpenURL: " + server.Url + "/store/checkout?payment=payment_alipay&productId=101&appId=1&deviceId=A598F378DAA8E8C57921EC0897F3B9C72F33863D&sandbox=True" + Environment.NewLine +
            "OpenURL: " + server.Url + "/store/checkout?payment=payment_creditcard&productId=102&appId=1&deviceId=A598F378DAA8E8C57921EC0897F3B9C72F33863D&sandbox=True" + Environment.NewLine,
            output.ToString());
    }

    [Fact]
    public void AEStorePurchaseIsDeliveredOnceWithItsGoods()
    {
        // With the empty purchase list nothing is delivered and 101 is not owned.
        AEPayment.Current_Activated();
        Assert.DoesNotContain(bought, p => p.Store == StoreType.AEStore);
        Assert.False(AEPayment.CheckDurableProduct(StoreType.AEStore, "101"));

        // A1 has two goods and A2 none. Each goods becomes its own product with its amount, and an
        // item without goods becomes one product with no package name and amount 1.
        server.SetAnswer("/store/1/purchased.xml", "<ArrayOfItem><Item><OrderId>A1</OrderId><Id>101</Id><Name>Gold pack</Name>"
            + "<GoodsList><Goods><Id>1</Id><Name>Gold</Name><Amount>500</Amount></Goods><Goods><Id>2</Id><Name>Sword</Name><Amount>1</Amount></Goods></GoodsList></Item>"
            + "<Item><OrderId>A2</OrderId><Id>102</Id><Name>Remove ads</Name></Item></ArrayOfItem>");
        AEPayment.Current_Activated();
        // The second activation adds nothing; the delivered order ids are kept in the __Shared
        // store under AEStore.DeliveredOrders.
        AEPayment.Current_Activated();

        List<Product> products = bought.FindAll(p => p.Store == StoreType.AEStore);
        Assert.Equal(new[] { "101 Gold 500", "101 Sword 1", "102  1" }, products.Select(p => p.ProductId + " " + p.PackageName + " " + p.Amount));
        Assert.Equal("Gold pack", products[0].Name);
        Assert.True(AEPayment.CheckDurableProduct(StoreType.AEStore, "101"));
        Assert.Equal(new[] { "A1", "A2" }, new AEStateManager("__Shared").Get<List<string>>("AEStore.DeliveredOrders"));
    }

    [Fact]
    public void MSIAPListingKeepsTheIdsSet()
    {
        bool answer = false;
        AEPayment.SetProductIds(StoreType.MSIAP, new[] { "FullGame" });
        // Only FullGame is kept, typed Durable.
        MSIAPPayment.LoadProducts(ok => answer = ok);
        Assert.True(answer);
        Assert.Equal(new[] { "FullGame" }, MSIAPPayment.products.Keys);
        Assert.Equal("Durable", MSIAPPayment.products["FullGame"].ProductType);
    }

    [Fact]
    public void MSIAPPurchaseIsDeliveredOnlyWhenPaid()
    {
        // While PurchasesPaid is false, checkout and activation deliver nothing.
        MSIAPPayment.LoadProducts(ok => { });
        AEPayment.ExpressCheckout(StoreType.MSIAP, PaymentType.Microsoft, "Coins500");
        AEPayment.Current_Activated();
        Assert.Empty(bought);

        MSIAP.PurchasesPaid = true;
        AEPayment.ExpressCheckout(StoreType.MSIAP, PaymentType.Microsoft, "Coins500");
        AEPayment.ExpressCheckout(StoreType.MSIAP, PaymentType.Microsoft, "FullGame");
        AEPayment.Current_Activated();

        // Coins500 arrives as a consumable of 500 whose license is inactive after delivery;
        // FullGame arrives as a durable reported as owned.
        Assert.Equal(new[] { "Coins500 500 Consumable", "FullGame 0 Durable" }, bought.Select(p => p.ProductId + " " + p.Amount + " " + p.ProductType));
        Assert.All(bought, p => Assert.Equal(StoreType.MSIAP, p.Store));
        Assert.False(new MSIAP().LicenseInformation.ProductLicenses["Coins500"].IsActive);
        Assert.True(AEPayment.CheckDurableProduct(StoreType.MSIAP, "FullGame"));
    }

    [Fact]
    public void UnfulfilledConsumablesAreDeliveredAtStartup()
    {
        MSIAPPayment.LoadProducts(ok => { });
        MSIAP.PurchasesPaid = true;
        // Buying straight through MSIAP bypasses AEPayment, so only DoFulfillmentAtStartup
        // delivers it, once across two calls, and it is not reported durable.
        new MSIAP().RequestProductPurchaseAsync("Coins500", false, result => { });

        MSIAPPayment.DoFulfillmentAtStartup();
        MSIAPPayment.DoFulfillmentAtStartup();

        Assert.Equal(new[] { "Coins500" }, bought.Select(p => p.ProductId));
        Assert.False(AEPayment.CheckDurableProduct(StoreType.MSIAP, "Coins500"));
    }
}
