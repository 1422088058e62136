using System.Security.Cryptography;

/// <summary>
/// 推广主界面管理类
/// </summary>
public sealed class RecommendGameManager
{
    static bool initialised = false;

    public static RecommendGameManager Current { get; internal set; }

    #region events
    public event RefreshHandle Refreshed;

    public delegate void RefreshHandle(RecommendApp recommend);
    #endregion

    #region 实例变量
    string appId;

    bool testMode;

    RecommendAppCollection apps;

    RecommendApp[] recommendList;

    RecommendApp nextRecommend;

    #endregion

    #region 实例属性
    /// <summary>
    /// 当前推荐
    /// </summary>
    public RecommendApp Recommend { get; internal set; }

    public string[] RecommendTypes { get; set; }

    #endregion

    #region 构造函数
    /// <summary>
    /// 构造函数
    /// </summary>
    RecommendGameManager(int appId, bool testMode)
    { }
    #endregion

    #region 方法
    /// <summary>
    /// 初始化游戏推广
    /// </summary>
    /// <param name="appId">应用ID</param>
    public static void Initialize(int appId, string[] recommendTypes, bool testMode)
    {
        if (!initialised)
        {
            Current = new RecommendGameManager(appId, testMode);
            Current.RecommendTypes = recommendTypes;
            initialised = true;
        }
        else
        {
            Current.appId = appId.ToString();
            Current.RecommendTypes = recommendTypes;
            Current.testMode = testMode;
        }
    }

    public void NextRecommend()
    {

    }
    #endregion
}
