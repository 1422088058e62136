using System.Collections.Generic;

/// <summary>
/// 推荐应用集合类
/// </summary>
public class RecommendAppCollection
{
    /// <summary>
    /// Winodws Phone应用列表
    /// </summary>
    public List<RecommendApp> RecommendApps { get; set; }
}
