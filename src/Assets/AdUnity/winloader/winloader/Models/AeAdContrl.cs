/*
 * Rotates banner ads between PubCenter ads that the host shows and the app's own local ads, and
 * serves local full-screen ads on request. Initialize creates the single Current controller and
 * loads its settings, trying the remote settings file before the local one. It then picks the
 * culture descriptor that matches the device country, or the "default" one, and turns each ad
 * type's weight into a percentage. The host calls Update with elapsed time, and when the interval
 * has passed Refresh rolls a weighted ad type and either raises ShowpubcentAd or loads a local
 * image and raises ADRefresh. A failure sets a flag that switches the wait to IntervalAfterFailed
 * until the next success.
 */
using System;
using System.IO;
using System.Collections.Generic;
using AE_Unity3d_Library;

/// <summary>
/// Event data telling the host which AppID and SecondaryID of a PubCenter dimension to show.
/// </summary>
public class otherAdEvent : EventArgs
{
    public string Appid;
    public string UnitId;

    public otherAdEvent(string appid, string unitId)

    {
        Appid = appid;
        this.UnitId = unitId;
    }


}
/// <summary>
/// Event data for a loaded local ad: its click URL, an opened image stream and the ad type; the
/// controller does not close the stream after raising the event.
/// </summary>
public class currentAd : EventArgs
{
    public readonly string clikUrl;
    public readonly Stream imageStream;
    public readonly AEAdType adType;

    public currentAd(string clikUrl, Stream imageStream, AEAdType adtype)

    {
        this.clikUrl = clikUrl;
        this.imageStream = imageStream;
        adType = adtype;
    }


}

public class AeAdContrl
{
    /// <summary>
    /// Source paths kept from the last Load call.
    /// </summary>
    public string LocalSettings;
    public string LocalAds;
    public string RemoteSettings;
    /// <summary>
    /// Banner size set by the host; Show prefers a PubCenter dimension with exactly this width and
    /// height.
    /// </summary>
    public int Width;
    public int Height;

    public static AeAdContrl Current { get; private set; }

    public event EventHandler<otherAdEvent> ShowpubcentAd;
    public event EventHandler ClosedpubcenterAd;

    public event EventHandler<currentAd> ADRefresh;
    public event EventHandler<currentAd> FullScreenADRefresh;

    private AEAdSettings settings;
    private AEAdCultureDescriptor culture;
    private LocalCultureDescriptor localCulture;
    private Uri localAdsUri;
    private Random random = new Random();
    /// <summary>
    /// Time summed from Update calls since the last refresh, in the same unit as the settings
    /// intervals.
    /// </summary>
    private float elapsed;
    /// <summary>
    /// Set by any load failure, full-screen ones included, and cleared by a shown banner or
    /// pubcenterScuess; while it is set, Update waits IntervalAfterFailed instead of Interval.
    /// </summary>
    private bool failed;
    private bool paused;
    /// <summary>
    /// Set by RemoveAll to stop Update; only a later Load clears it.
    /// </summary>
    private bool removed;

    /// <summary>
    /// Unlike AdCompelted, a full-screen success leaves the failed flag unchanged.
    /// </summary>
    internal void FullScreenCompelted(string clikUrl, Stream stream, AEAdType type)
    {
        if (FullScreenADRefresh != null)
        {
            FullScreenADRefresh(this, new currentAd(clikUrl, stream, type));
        }
    }

    internal void AdCompelted(string clikUrl, Stream stream, AEAdType type)
    {
        failed = false;
        if (ADRefresh != null)
        {
            ADRefresh(this, new currentAd(clikUrl, stream, type));
        }
    }
    #region APP
    /// <summary>
    /// Private, so Initialize is the only way to create a controller; the constructor registers the
    /// new instance as Current.
    /// </summary>
    private AeAdContrl()
    {

        Current = this;

    }
    #endregion

    #region Game
    public AEAdLoadingFailedHandler LoadingFailed;

    /// <summary>
    /// Only the first call builds the controller; later calls reload settings into the same
    /// instance and keep its subscribers, Width and Height.
    /// </summary>
    public static void Initialize(string localSettings, string localAds, string remoteSettings)
    {
        if (Current == null)
        {
            new AeAdContrl();

        }
        Current.Load(localSettings, localAds, remoteSettings);
    }

    private void Load(string localSettings, string localAds, string remoteSettings)
    {
        LocalSettings = localSettings;
        LocalAds = localAds;
        RemoteSettings = remoteSettings;
        try
        {
            // Any failure reading the remote settings falls back to the local file; a failure
            // there, or while loading the local ads, propagates to the caller.
            settings = AEDownloader.LoadXml<AEAdSettings>(AEDownloader.ToUri(remoteSettings, null));
        }
        catch (Exception)
        {
            settings = AEDownloader.LoadXml<AEAdSettings>(AEDownloader.ToUri(localSettings, null));
        }
        // Kept as the base for resolving relative image paths in local ads.
        localAdsUri = AEDownloader.ToUri(localAds, null);
        LocalAds ads = AEDownloader.LoadXml<LocalAds>(localAdsUri);
        // Both files need a descriptor named after the device country or one named "default"; a
        // country match wins.
        culture = settings.CultureDescriptors.Find(c => c.CultureName == WinPhoneTools.Country) ?? settings.CultureDescriptors.Find(c => c.CultureName == AEAdSettings.DEFAULT_CULTURE);
        localCulture = ads.CultureDescriptors.Find(c => c.CultureName == WinPhoneTools.Country) ?? ads.CultureDescriptors.Find(c => c.CultureName == global::LocalAds.DEFAULT_CULTURE);
        // Each entry stores the weight total so ProbabilityPercentage can work; e.g. weights 3 and
        // 1 give a total of 4 and shares of 75% and 25%.
        double total = 0;
        foreach (AEAdProbability probability in culture.AdProbabilities)
        {
            total += probability.ProbabilityValue;
        }
        foreach (AEAdProbability probability in culture.AdProbabilities)
        {
            probability.TotalProbabilityValues = total;
        }
        // Starting at float.MaxValue makes the first Update refresh at once, because adding
        // deltaTime keeps the value at the maximum.
        elapsed = float.MaxValue;
        // A reload undoes RemoveAll.
        removed = false;
    }

    public void Update(float deltaTime)
    {
        if (paused || removed)
        {
            return;
        }
        elapsed += deltaTime;
        // The interval is read again on each call, so the flag set by a failure takes effect on
        // the next wait.
        if (elapsed >= (failed ? settings.Common.IntervalAfterFailed : settings.Common.Interval))
        {
            // Reset before Refresh, so a refresh that shows nothing still waits a full interval.
            elapsed = 0;
            Refresh();
        }
    }

    public void OnApplicationPause(bool status)
    {
        // While paused, Update neither advances the timer nor refreshes.
        paused = status;
    }
    #endregion

    #region ALTEVEL Method

    public void RequestFullScreenAD()
    {
        // The default size is 360 by 180.
        RequestFullScreenAD(360, 180, false);
    }

    public void RequestFullScreenAD(bool forceShow)
    {
        RequestFullScreenAD(360, 180, forceShow);
    }
    public void RequestFullScreenAD(int width, int height)
    {
        RequestFullScreenAD(width, height, false);
    }

    public void RequestFullScreenAD(int width, int height, bool forceShow)
    {
        // FullScreenProbability is a percentage: Next(100) gives 0 to 99, so a value of 30 shows
        // an ad on 30 of 100 calls; forceShow skips the roll.
        if (!forceShow && random.Next(100) >= culture.FullScreenProbability)
        {
            return;
        }
        List<Ad> ads = localCulture.Ads.FindAll(ad => ad.IsFullScreen && ad.Width == width && ad.Height == height);
        // Falls back to any full-screen ad when none matches the size; if there are no full-screen
        // ads at all, the empty list makes ShowLocalAd report a failure.
        ShowLocalAd(ads.Count > 0 ? ads : localCulture.Ads.FindAll(ad => ad.IsFullScreen), FullScreenCompelted);
    }

    public void Refresh()
    {
        // Rolls from 0 up to 100 and subtracts each entry's percentage in list order until the
        // roll goes negative; with shares 75 and 25, a roll of 80 leaves 5 after the first entry
        // and -20 after the second, so the second is picked.
        double roll = random.NextDouble() * 100;
        AEAdProbability probability = culture.AdProbabilities.Find(p => (roll -= p.ProbabilityPercentage) < 0);
        // No entry is picked when all weights are zero, so nothing is shown until the next
        // interval.
        if (probability != null)
        {
            // Types other than PubCenter and AEAd are replaced by the entry's AlternateAdType.
            Show(probability.AdType == AEAdType.PubCenter || probability.AdType == AEAdType.AEAd ? probability.AdType : probability.AlternateAdType);
        }
    }

    private void Show(AEAdType type)
    {
        if (type == AEAdType.PubCenter)
        {
            // Needs a PubCenter entry in the culture's AdProbabilities; the dimension chosen is
            // the non-full-screen one of exactly Width by Height, or else the first
            // non-full-screen one.
            AEAdProbability pubCenter = culture.AdProbabilities.Find(p => p.AdType == AEAdType.PubCenter);
            AEAdDimension dimension = pubCenter.AdDimensions.Find(d => !d.IsFullScreen && d.Width == Width && d.Height == Height) ?? pubCenter.AdDimensions.Find(d => !d.IsFullScreen);
            if (ShowpubcentAd != null)
            {
                ShowpubcentAd(this, new otherAdEvent(dimension.AppID, dimension.SecondaryID));
            }
        }
        else if (type == AEAdType.AEAd)
        {
            // Local banners are picked from the non-full-screen ads; a type other than PubCenter
            // or AEAd, such as None, matches neither branch and shows nothing.
            ShowLocalAd(localCulture.Ads.FindAll(ad => !ad.IsFullScreen), AdCompelted);
        }
    }

    private void ShowLocalAd(List<Ad> ads, Action<string, Stream, AEAdType> completed)
    {
        Ad ad;
        Stream stream;
        try
        {
            // With an empty list Next(0) returns 0 and the indexer throws, which lands in the
            // catch just like a failed image load.
            ad = ads[random.Next(ads.Count)];
            // The image path is resolved against the location of the local ads file.
            stream = AEDownloader.LoadStream(ad.Image, localAdsUri);
        }
        catch (Exception ex)
        {
            // Every failure here is reported as AEAd, for banners and full-screen ads alike.
            Failed(AEAdType.AEAd, ex);
            return;
        }
        // This call runs outside the try, so an exception from an event handler reaches the caller
        // instead of counting as a load failure.
        completed(ad.ClickUrl, stream, AEAdType.AEAd);
    }

    private void Failed(AEAdType type, Exception ex)
    {
        failed = true;
        if (LoadingFailed != null)
        {
            LoadingFailed(type, ex);
        }
    }

    #endregion

    #region Helper

    /// <summary>
    /// Stops further refreshes and asks the host to close its PubCenter ad.
    /// </summary>
    public void RemoveAll()
    {
        removed = true;
        if (ClosedpubcenterAd != null)
        {
            ClosedpubcenterAd(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Called by the host when a PubCenter ad fails: it records the failure, then shows the
    /// PubCenter entry's alternate type at once instead of waiting for the next interval.
    /// </summary>
    public void pubcenterError(Exception ex)
    {
        Failed(AEAdType.PubCenter, ex);
        Show(culture.AdProbabilities.Find(p => p.AdType == AEAdType.PubCenter).AlternateAdType);
    }

    #endregion

    /// <summary>
    /// Called by the host when a PubCenter ad succeeds, which restores the normal interval.
    /// </summary>
    public void pubcenterScuess()
    {
        failed = false;
    }
}

public class AEAdCommon
{


    private int _interval;

    /// <summary>
    /// Compared with the deltaTime sum in Update, so it must use the same unit.
    /// </summary>
    public int Interval
    {
        get
        {
            return _interval;
        }
        set
        {
            _interval = value;
        }
    }

    private int _intervalAfterFailed;

    public int IntervalAfterFailed
    {
        get
        {
            return _intervalAfterFailed;
        }
        set
        {
            _intervalAfterFailed = value;
        }
    }
}

public class AEAdCultureDescriptor
{
    public string CultureName { get; set; }

    /// <summary>
    /// Defaults to true when the settings leave it out.
    /// </summary>
    private bool pubCenterToEnUS = true;

    public bool PubCenterToEnUS
    {
        get { return pubCenterToEnUS; }
        set { pubCenterToEnUS = value; }
    }

    /// <summary>
    /// A percentage from 0 to 100; 0 or less never shows an ad unless forced, and 100 or more
    /// always shows one.
    /// </summary>
    public int FullScreenProbability { get; set; }

    public List<AEAdProbability> AdProbabilities { get; set; }
}

public class AEAdDimension
{




    private string _appIDvalue;
    private string _secondaryIDvalue;
    private string _secretKey;
    private int _width;
    private int _height;

    public string AppID
    {
        get
        {
            return _appIDvalue;
        }
        set
        {
            _appIDvalue = value;
        }
    }

    public string SecondaryID
    {
        get
        {
            return _secondaryIDvalue;
        }
        set
        {
            _secondaryIDvalue = value;
        }
    }

    public string SecretKey
    {
        get { return _secretKey; }
        set { _secretKey = value; }
    }

    public bool IsFullScreen { get; set; }

    public int Width
    {
        get { return _width; }
        set { _width = value; }
    }

    /// <summary>
    /// String form used for serialization; the setter calls int.Parse, so a non-numeric value
    /// throws.
    /// </summary>
    public string WidthSerialize
    {
        get { return Width.ToString(); }
        set { Width = int.Parse(value); }
    }

    public int Height
    {
        get { return _height; }
        set { _height = value; }
    }

    public string HeightSerialize
    {
        get { return Height.ToString(); }
        set { Height = int.Parse(value); }
    }
}

public class AEAdProbability
{
    private double _probabilityValue;
    private double _totalProbabilityValues;

    public double ProbabilityValue
    {
        get
        {
            return _probabilityValue;
        }
        set
        {
            _probabilityValue = value;
        }
    }

    /// <summary>
    /// This entry's share of TotalProbabilityValues times 100, e.g. 1 of 4 gives 25; it is 0 while
    /// the total is 0, as it is before Load fills it.
    /// </summary>
    public double ProbabilityPercentage
    {
        get
        {
            if (TotalProbabilityValues == 0)
            {
                return 0;
            }
            else
            {
                return this.ProbabilityValue / this.TotalProbabilityValues * 100;
            }
        }
    }

    public double TotalProbabilityValues
    {
        get
        {
            return _totalProbabilityValues;
        }
        set
        {
            _totalProbabilityValues = value;
        }
    }

    private AEAdType _adType;

    /// <summary>
    /// Parses case-insensitively, so "aead" also works; empty or unknown names become None instead
    /// of throwing.
    /// </summary>
    public string AdTypeString
    {
        get { return _adType.ToString(); }
        set
        {
            try
            {
                if (!String.IsNullOrEmpty(value))
                {
                    _adType = (AEAdType)Enum.Parse(typeof(AEAdType), value, true);
                }
                else
                {
                    _adType = AEAdType.None;
                }
            }
            catch
            {
                _adType = AEAdType.None;
            }
        }
    }

    public AEAdType AdType
    {
        get { return _adType; }
        set { _adType = value; }
    }

    private AEAdType _alternateAdType;

    /// <summary>
    /// Follows the same parsing rules as AdTypeString.
    /// </summary>
    public string AlternateAdTypeString
    {
        get { return _alternateAdType.ToString(); }
        set
        {
            try
            {
                if (!String.IsNullOrEmpty(value))
                {
                    _alternateAdType = (AEAdType)Enum.Parse(typeof(AEAdType), value, true);
                }
                else
                {
                    _alternateAdType = AEAdType.None;
                }
            }
            catch
            {
                _alternateAdType = AEAdType.None;
            }
        }
    }

    public AEAdType AlternateAdType
    {
        get { return _alternateAdType; }
        set { _alternateAdType = value; }
    }

    private string _server;

    public string Server
    {
        get { return _server; }
        set { _server = value; }
    }

    private int _skip;

    public int Skip
    {
        get { return _skip; }
        set { _skip = value; }
    }

    private bool _isTest;

    public bool IsTest
    {
        get { return _isTest; }
        set { _isTest = value; }
    }

    /// <summary>
    /// "1" means true; any other string, null included, means false.
    /// </summary>
    public string IsTestSerialize
    {
        get
        {
            if (this.IsTest)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
        set
        {
            this.IsTest = value == "1";
        }
    }

    public List<AEAdDimension> AdDimensions { get; set; }
}

public class AEAdSettings
{
    /// <summary>
    /// Culture name used when no descriptor matches the device country.
    /// </summary>
    public const string DEFAULT_CULTURE = "default";





    public AEAdCommon Common { get; set; }

    public List<AEAdCultureDescriptor> CultureDescriptors { get; set; }
}

public class Ad
{
    public bool IsFullScreen { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public string Image { get; set; }

    public string ClickUrl { get; set; }
}

public class LocalAds
{
    /// <summary>
    /// Fallback culture name for local ads, matched the same way as in AEAdSettings.
    /// </summary>
    public const string DEFAULT_CULTURE = "default";

    public List<LocalCultureDescriptor> CultureDescriptors { get; set; }
}

public class LocalCultureDescriptor
{
    public string CultureName { get; set; }

    public List<Ad> Ads { get; set; }
}
