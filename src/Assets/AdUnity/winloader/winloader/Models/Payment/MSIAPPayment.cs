/*
 * Runs purchases through the MSIAP wrapper and turns active licences into delivered products.
 * LoadProducts must fill products first, because Deliver skips, without notice, any id not found
 * there. ExpressCheckout remembers the product and requests the purchase. A successful callback,
 * or a later WhenCallBack from AEPayment.Current_Activated, checks for an active licence, raises
 * the transaction event and reports consumables as fulfilled, which makes their licence inactive.
 */
using System;
using System.Collections.Generic;
using MSIAPWrapper;

/// <summary>
/// Windows Phone Store类
/// </summary>
public class MSIAPPayment
{
    public static Dictionary<string, ProductListing> products = new Dictionary<string, ProductListing>();

    /// <summary>
    /// Id of the purchase in flight; WhenCallBack clears it as it reads it, so this path delivers
    /// each purchase at most once.
    /// </summary>
    static string pendingProductId;

    /// <summary>
    /// 加载产品
    /// </summary>
    /// <param name="callBack">回调</param>
    public static void LoadProducts(Action<bool> callBack)
    {
        new MSIAP().LoadListingInformationAsync(result =>
        {
            if (result.bl)
            {
                products.Clear();
                foreach (ProductListing listing in ((ListingInformation)result.obj).ProductListings.Values)
                {
                    if (AEPayment.IsProductWanted(StoreType.MSIAP, listing.ProductId))
                    {
                        products[listing.ProductId] = listing;
                    }
                }
            }
            callBack(result.bl);
        });
    }

    public static void DoFulfillmentAtStartup()
    {
        // Delivers consumables whose licence is still active, meaning they were paid for but never
        // reported as fulfilled.
        foreach (ProductLicense license in new List<ProductLicense>(new MSIAP().LicenseInformation.ProductLicenses.Values))
        {
            if (license.IsActive && license.IsConsumable)
            {
                Deliver(license.ProductId);
            }
        }
    }

    /// <summary>
    /// 发放产品，消耗品报告已履行
    /// </summary>
    static void Deliver(string productId)
    {
        ProductListing listing;
        if (!products.TryGetValue(productId, out listing))
        {
            return;
        }
        AEPayment.OnTransactionCompleted(new Product[] { new Product { Store = StoreType.MSIAP, ProductId = listing.ProductId, Name = listing.Name, Description = listing.Description, ImageUri = listing.ImageUri, Amount = listing.Amount, ProductType = listing.ProductType, Tag = listing.Tag ?? string.Empty } });
        // Reporting fulfilment after the event deactivates the consumable licence, so
        // DoFulfillmentAtStartup will not deliver it again; durable licences stay active.
        if (listing.ProductType == MSIAPWrapper.ProductType.Consumable.ToString())
        {
            new MSIAP().ReportProductFulfillment(productId);
        }
    }

    /// <summary>
    /// 购买产品
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void ExpressCheckout(string productId)
    {
        pendingProductId = productId;
        new MSIAP().RequestProductPurchaseAsync(productId, false, result =>
        {
            if (result.bl)
            {
                WhenCallBack();
            }
        });
    }

    public static void WhenCallBack()
    {
        ProductLicense license;
        string productId = pendingProductId;
        pendingProductId = null;
        // Durable licences stay active for good, so without the pending id a durable would be
        // delivered again on every activation.
        if (productId != null && new MSIAP().LicenseInformation.ProductLicenses.TryGetValue(productId, out license) && license.IsActive)
        {
            Deliver(productId);
        }
    }
}
