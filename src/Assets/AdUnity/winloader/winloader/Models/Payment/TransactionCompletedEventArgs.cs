using System;

/// <summary>
/// 购买成功事件类
/// </summary>
public class TransactionCompletedEventArgs : EventArgs
{
    /// <summary>
    /// 产品属性
    /// </summary>
    public Product[] Products { get; set; }
}
