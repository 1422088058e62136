using System.Collections.Generic;

/// <summary>
/// 产品
/// </summary>
public class Item
{
    /// <summary>
    /// Server order id; the key for DELIVERED_ORDERS.
    /// </summary>
    public string OrderId { get; set; }

    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 图像
    /// </summary>
    public string Image { get; set; }

    /// <summary>
    /// 价格
    /// </summary>
    public double Price { get; set; }

    /// <summary>
    /// 帮顶第三方
    /// </summary>
    public bool BS { get; set; }

    /// <summary>
    /// 绑定兑换
    /// </summary>
    public bool BV { get; set; }

    /// <summary>
    /// 在售
    /// </summary>
    public bool OnSale { get; set; }

    /// <summary>
    /// 礼包列表
    /// </summary>
    public List<Goods> GoodsList { get; set; }
}
