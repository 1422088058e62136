/*
 * Client for the AE store server at ServerUrl: catalogues and purchase records are fetched as XML,
 * and purchases start by opening a checkout page. Because checkout happens outside the app,
 * results arrive only when GetPurchasedProduct polls the purchased list, which
 * AEPayment.Current_Activated does on activation. Each new order is recorded in AEPayment.Storage
 * before its products are announced through AEPayment.OnTransactionCompleted, so
 * AEPayment.Initialize and ServerUrl must be set first.
 */
using System;
using System.Collections.Generic;
using AE_Unity3d_Library;

/// <summary>
/// 推广商城
/// </summary>
public class AEStorePayment
{
    /// <summary>
    /// Storage keys for the ids of orders already delivered and of the products delivered; the
    /// second list also answers AEPayment.CheckDurableProduct.
    /// </summary>
    internal const string DELIVERED_ORDERS = "AEStore.DeliveredOrders";
    internal const string DELIVERED_PRODUCTS = "AEStore.DeliveredProducts";

    /// <summary>
    /// AE游戏服务器地址，如 http://host:port
    /// </summary>
    public static string ServerUrl;

    /// <summary>
    /// Catalogue from the last successful LoadProductListings, keyed by item id.
    /// </summary>
    public static Dictionary<int, Item> products = new Dictionary<int, Item>();

    static Item[] LoadItems(string name)
    {
        return AEDownloader.LoadXml<Item[]>(new Uri(String.Format("{0}/store/{1}/{2}.xml?deviceId={3}", ServerUrl, AEPayment.AppId, name, WinPhoneTools.DeviceId)));
    }

    /// <summary>
    ///获取已经购买过的产品
    /// </summary>
    public static void GetPurchasedProduct()
    {
        Item[] items;
        try
        {
            items = LoadItems("purchased");
        }
        catch (Exception)
        {
            // A failed download is ignored without notice, and the next activation tries again.
            return;
        }
        List<string> orders = AEPayment.Storage.Get<List<string>>(DELIVERED_ORDERS) ?? new List<string>();
        List<string> delivered = AEPayment.Storage.Get<List<string>>(DELIVERED_PRODUCTS) ?? new List<string>();
        foreach (Item item in items)
        {
            // Orders already recorded are skipped, so polling the same list twice delivers each
            // order once.
            if (orders.Contains(item.OrderId))
            {
                continue;
            }
            List<Product> bought = new List<Product>();
            // An item without goods still yields one product, with empty package fields and the
            // default Amount of 1; an item with two goods yields two products in one event.
            foreach (Goods goods in item.GoodsList != null && item.GoodsList.Count > 0 ? item.GoodsList : new List<Goods> { null })
            {
                Product product = new Product { Store = StoreType.AEStore, ProductId = item.Id.ToString(), Name = item.Name, Description = item.Description };
                if (goods != null)
                {
                    product.PackageId = goods.Id.ToString();
                    product.PackageName = goods.Name;
                    product.PackageImageUrl = goods.Image;
                    product.Amount = goods.Amount;
                }
                bought.Add(product);
            }
            orders.Add(item.OrderId);
            delivered.Add(item.Id.ToString());
            AEPayment.Storage.Set(DELIVERED_ORDERS, orders);
            AEPayment.Storage.Set(DELIVERED_PRODUCTS, delivered);
            // Both lists are saved before the event is raised, so a handler that throws cannot
            // cause the order to be delivered again.
            AEPayment.Storage.Save(DELIVERED_ORDERS);
            AEPayment.Storage.Save(DELIVERED_PRODUCTS);
            AEPayment.OnTransactionCompleted(bought.ToArray());
        }
    }

    /// <summary>
    /// 加载商城产品详细
    /// </summary>
    /// <param name="callBack">回调</param>
    public static void LoadProductListings(Action<bool> callBack)
    {
        Item[] items;
        try
        {
            items = LoadItems("items");
        }
        catch (Exception)
        {
            callBack(false);
            return;
        }
        // The old catalogue is cleared only after a successful download, so a failure keeps it.
        products.Clear();
        foreach (Item item in items)
        {
            if (AEPayment.IsProductWanted(StoreType.AEStore, item.Id.ToString()))
            {
                products[item.Id] = item;
            }
        }
        callBack(true);
    }

    /// <summary>
    /// PayPal购买
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void PaypalCheckout(string productId, bool creditCard)
    {
        // creditCard selects the CreditCard payment string instead of Paypal.
        ExpressCheckout(creditCard ? PaymentType.CreditCard : PaymentType.Paypal, productId);
    }

    /// <summary>
    /// 支付宝购买
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void AlipayCheckout(string productId)
    {
        ExpressCheckout(PaymentType.Alipay, productId);
    }

    /// <summary>
    /// 通用购买
    /// </summary>
    /// <param name="payment">支付方式</param>
    /// <param name="productId">产品ID</param>
    public static void ExpressCheckout(string payment, string productId)
    {
        // The payment and product id are escaped, and Sandbox prints as True or False; the method
        // returns without waiting, and the outcome shows up later through GetPurchasedProduct.
        WinPhoneTools.OpenURL(String.Format("{0}/store/checkout?payment={1}&productId={2}&appId={3}&deviceId={4}&sandbox={5}", ServerUrl, Uri.EscapeDataString(payment), Uri.EscapeDataString(productId), AEPayment.AppId, WinPhoneTools.DeviceId, AEPayment.Sandbox));
    }

}
