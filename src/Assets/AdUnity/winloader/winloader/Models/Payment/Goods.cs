/// <summary>
/// 礼包
/// </summary>
public class Goods
{
    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 额度
    /// </summary>
    public double Amount { get; set; }

    /// <summary>
    /// 图像
    /// </summary>
    public string Image { get; set; }
}
