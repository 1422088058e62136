using System;
using System.IO;
using AE_Unity3d_Library;

public class RecommendApp
{
    /// <summary>
    /// 应用ID
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// 应用名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 图标URL
    /// </summary>
    public string IconUrl { get; set; }

    /// <summary>
    /// 图标图像
    /// </summary>
    public Stream IconTexture { get; set; }

    /// <summary>
    /// 图标2URL
    /// </summary>
    public string Icon346x200Url { get; set; }

    /// <summary>
    /// 图标2图像
    /// </summary>
    public Stream Icon346x200Texture { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// WP商店应用ID
    /// </summary>
    public string AppId { get; set; }

    /// <summary>
    /// 权重值
    /// </summary>
    public int Weight { get; set; }

    /// <summary>
    /// Set once both icon streams are loaded, so NextRecommend downloads them once per app object.
    /// </summary>
    public bool Cached { get; set; }
    /// <summary>
    /// 构造方法
    /// </summary>
    public RecommendApp()
    { }

    /// <summary>
    /// 下载方法
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void AppDownload(object sender, EventArgs e)
    {
        AE_Unity3d_Library.WinPhoneTools.OpenDetail(this.AppId);
    }
}
