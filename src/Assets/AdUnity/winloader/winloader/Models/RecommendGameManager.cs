/*
 * Picks a weighted random app to recommend from a list held on the server and announces it through
 * Refreshed. Initialize creates Current once; later calls only update its app id, types and test
 * mode, and drop the cached list when the app id changes. NextRecommend downloads the list on
 * first use, filters it and rolls, fetches the chosen app's two icons once, then sets Recommend.
 * Any failure leaves the previous recommendation in place and raises nothing.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// 推广主界面管理类
/// </summary>
public sealed class RecommendGameManager
{
    static bool initialised = false;

    public static RecommendGameManager Current { get; internal set; }

    /// <summary>
    /// AE游戏服务器地址，如 http://host:port
    /// </summary>
    public static string ServerUrl;

    static Random random = new Random();

    #region events
    public event RefreshHandle Refreshed;

    public delegate void RefreshHandle(RecommendApp recommend);
    #endregion

    #region 实例变量
    string appId;

    bool testMode;

    /// <summary>
    /// Downloaded list, reused by every NextRecommend until Initialize changes the app id; a change
    /// of testMode alone does not reload it.
    /// </summary>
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
    {
        this.appId = appId.ToString();
        this.testMode = testMode;
    }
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
            if (Current.appId != appId.ToString())
            {
                Current.apps = null;
            }
            Current.appId = appId.ToString();
            Current.RecommendTypes = recommendTypes;
            Current.testMode = testMode;
        }
    }

    public void NextRecommend()
    {
        Uri uri = new Uri(String.Format("{0}/recommend/{1}.xml?testMode={2}", ServerUrl, appId, testMode));
        try
        {
            if (apps == null)
            {
                apps = AEDownloader.LoadXml<RecommendAppCollection>(uri);
            }
            // Apps with a weight of 0 or less are never picked; a null or empty RecommendTypes
            // allows every type.
            recommendList = apps.RecommendApps.FindAll(app => app.Weight > 0 && (RecommendTypes == null || RecommendTypes.Length == 0 || Array.IndexOf(RecommendTypes, app.Type) >= 0)).ToArray();
            int total = 0;
            foreach (RecommendApp app in recommendList)
            {
                total += app.Weight;
            }
            if (total == 0)
            {
                return;
            }
            // Next(total) gives 0 to total-1; with weights 5, 3 and 2, a roll of 6 leaves 1 after
            // the first app and -2 after the second, so the second is picked.
            int roll = random.Next(total);
            nextRecommend = Array.Find(recommendList, app => (roll -= app.Weight) < 0);
            // Icons are resolved against the list URL and fetched only once per app; if either
            // download throws, Cached stays false and the next pick of that app retries.
            if (!nextRecommend.Cached)
            {
                nextRecommend.IconTexture = AEDownloader.LoadStream(nextRecommend.IconUrl, uri);
                nextRecommend.Icon346x200Texture = AEDownloader.LoadStream(nextRecommend.Icon346x200Url, uri);
                nextRecommend.Cached = true;
            }
        }
        catch (Exception)
        {
            return;
        }
        Recommend = nextRecommend;
        if (Refreshed != null)
        {
            Refreshed(Recommend);
        }
    }
    #endregion
}
