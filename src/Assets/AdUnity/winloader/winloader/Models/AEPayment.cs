/*
 * Static entry point for in-app payments that holds the app's configuration and routes work to the
 * two store back ends. Initialize must run first: it validates the app id and culture, points
 * Storage at the shared state store, records the country and lists AEStore as the only available
 * store. ExpressCheckout sends a purchase to AEStorePayment or MSIAPPayment, and Current_Activated
 * polls both for finished purchases when the app becomes active again. Both back ends report
 * delivered products through OnTransactionCompleted, which raises TransactionCompleted, and both
 * filter their catalogues with IsProductWanted.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AE_Unity3d_Library;
using MSIAPWrapper;



/// <summary>
/// 支付
/// </summary>
public class AEPayment
{
    private static bool initialized = false;

    public static string CultureInfo;

    public static int AppId { get; private set; }

    public static int VersionId { get; private set; }

    public static bool Sandbox { get; private set; }

    public static AEStateManager Storage { get; private set; }

    /// <summary>
    /// Null until Initialize, which replaces it on each call with a new list holding only AEStore.
    /// </summary>
    static List<StoreType> availableStore;

    static Dictionary<StoreType, string[]> productIds = new Dictionary<StoreType, string[]>();

    static Dictionary<StoreType, string[]> exceptProductIds = new Dictionary<StoreType, string[]>();

    public static List<StoreType> AvailableStore
    {
        get
        {
            return availableStore;
        }
    }

    /// <summary>
    /// 初始化支付
    /// </summary>
    public static void Initialize(string cultureInfoName, int appId, int versionId, bool sandbox)
    {
        AppId = appId;
        VersionId = versionId;
        Sandbox = sandbox;

        // Zero or negative app ids are rejected with ArgumentException before the culture, storage
        // and country are set.
        if (AppId <= 0)
        {
            throw new ArgumentException();
        }

        SetCultureInfo(cultureInfoName);

        Storage = AEStateManager.Shared;
        Country = WinPhoneTools.Country;
        CountryCode = WinPhoneTools.CountryCode;

        initialized = true;

        availableStore = new List<StoreType>();

        availableStore.Add(StoreType.AEStore);
    }

    public static void SetCultureInfo(string cultureInfoName)
    {
        // Accepts exactly two lowercase letters, a hyphen and two uppercase letters: "en-US"
        // passes, while "en-us" or "zh-Hans-CN" throw ArgumentException and leave CultureInfo
        // unchanged.
        Regex regex = new Regex(@"^[a-z]{2}-[A-Z]{2}$");
        if (regex.IsMatch(cultureInfoName))
        {
            CultureInfo = cultureInfoName;
        }
        else
        {
            throw new ArgumentException("The cultureInfoName you set is invalid, it should like \"en-US\".");
        }
    }

    public static void SetProductIds(StoreType store, string[] productIds)
    {
        AEPayment.productIds[store] = productIds;
    }

    public static void SetExceptProductIds(StoreType store, string[] productIds)
    {
        exceptProductIds[store] = productIds;
    }

    /// <summary>
    /// 产品是否在该店铺的产品ID之内，且不在其排除ID之中
    /// </summary>
    internal static bool IsProductWanted(StoreType store, string productId)
    {
        string[] ids;
        // A non-null include list admits only its own ids, and the exclude list then rejects its
        // ids. With include {"1","2"} and exclude {"2"}, "1" gives true and "2" and "3" give
        // false; with neither list set, every id is wanted.
        if (productIds.TryGetValue(store, out ids) && ids != null && Array.IndexOf(ids, productId) < 0)
        {
            return false;
        }
        return !exceptProductIds.TryGetValue(store, out ids) || ids == null || Array.IndexOf(ids, productId) < 0;
    }

    public static bool CheckDurableProduct(StoreType store, string productId)
    {
        bool result = false;

        if (store == StoreType.MSIAP)
        {
            ProductLicense license;
            // Reads the licence table shared by all MSIAP instances, so only a paid licence that
            // is still active counts; store types other than these two give false.
            result = new MSIAP().LicenseInformation.ProductLicenses.TryGetValue(productId, out license) && license.IsActive;
        }
        else if (store == StoreType.AEStore)
        {
            // AEStore ownership comes from the product ids that AEStorePayment.GetPurchasedProduct
            // records; Storage is null before Initialize, so this branch needs Initialize first.
            List<string> delivered = Storage.Get<List<string>>(AEStorePayment.DELIVERED_PRODUCTS);
            result = delivered != null && delivered.Contains(productId);
        }

        return result;
    }

    /// <summary>
    /// 产品
    /// </summary>
    public static string CurrentPayment { get; set; }
    /// <summary>
    /// 国家简称如：中国-CN
    /// </summary>
    public static string Country { get; private set; }

    /// <summary>
    /// 国家code如：CN
    /// </summary>
    public static string CountryCode { get; private set; }

    /// <summary>
    /// IP地址
    /// </summary>
    public static string MyIP { get; private set; }



    /// <summary>
    /// 购买产品
    /// </summary>
    /// <param name="store">店铺</param>
    /// <param name="payment">支付方式</param>
    /// <param name="productId">产品ID</param>
    public static void ExpressCheckout(StoreType store, string payment, string productId)
    {
        // Recorded for every store, though the payment method is passed on only to the AEStore
        // checkout.
        CurrentPayment = payment;
        if (store == StoreType.AEStore)
        {
            AEStorePayment.ExpressCheckout(payment, productId);
        }
        else if (store == StoreType.MSIAP)
        {
            MSIAPPayment.ExpressCheckout(productId);
        }
    }

    public static void Current_Activated()
    {
        // AEStore purchases finish outside the app, so they are collected by polling on
        // activation; the MSIAP call settles any purchase still pending.
        AEStorePayment.GetPurchasedProduct();
        MSIAPPayment.WhenCallBack();
    }

    public static event EventHandler<TransactionCompletedEventArgs> TransactionCompleted;

    internal static void OnTransactionCompleted(Product[] products)
    {
        if (TransactionCompleted != null)
        {
            // Raised with a null sender; with no subscribers, delivered products are reported to
            // no one.
            TransactionCompleted(null, new TransactionCompletedEventArgs { Products = products });
        }
    }
}
