using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;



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

    static List<StoreType> availableStore;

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

        if (AppId <= 0)
        {
            throw new ArgumentException();
        }

        SetCultureInfo(System.Globalization.CultureInfo.CurrentUICulture.Name);

        initialized = true;

        availableStore = new List<StoreType>();

        availableStore.Add(StoreType.AEStore);
    }

    public static void SetCultureInfo(string cultureInfoName)
    {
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
    }

    public static void SetExceptProductIds(StoreType store, string[] productIds)
    {
    }

    public static bool CheckDurableProduct(StoreType store, string productId)
    {
        bool result = false;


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

    }

    public static void Current_Activated()
    {


    }

    public static event EventHandler<TransactionCompletedEventArgs> TransactionCompleted;
}
