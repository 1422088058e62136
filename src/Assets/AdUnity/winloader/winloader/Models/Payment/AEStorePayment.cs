using System;
using System.Collections.Generic;
using AE_Unity3d_Library;

/// <summary>
/// 推广商城
/// </summary>
public class AEStorePayment
{

    public static Dictionary<int, Item> products = new Dictionary<int, Item>();

    /// <summary>
    ///获取已经购买过的产品
    /// </summary>
    public static void GetPurchasedProduct()
    {

    }

    /// <summary>
    /// 加载商城产品详细
    /// </summary>
    /// <param name="callBack">回调</param>
    public static void LoadProductListings(Action<bool> callBack)
    {



    }

    /// <summary>
    /// PayPal购买
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void PaypalCheckout(string productId, bool creditCard)
    {
    }

    /// <summary>
    /// 支付宝购买
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void AlipayCheckout(string productId)
    {



    }

    /// <summary>
    /// 通用购买
    /// </summary>
    /// <param name="payment">支付方式</param>
    /// <param name="productId">产品ID</param>
    public static void ExpressCheckout(string payment, string productId)
    {
    }

}
