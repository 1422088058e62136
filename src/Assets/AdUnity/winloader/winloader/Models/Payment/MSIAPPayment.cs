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
    /// 加载产品
    /// </summary>
    /// <param name="callBack">回调</param>
    public static void LoadProducts(Action<bool> callBack)
    {
        
    }

    public static void DoFulfillmentAtStartup()
    {
        
    }

    /// <summary>
    /// 购买产品
    /// </summary>
    /// <param name="productId">产品ID</param>
    public static void ExpressCheckout(string productId)
    {
        
    }

    public static void WhenCallBack()
    {
       
    }
}
