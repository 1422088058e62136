/// <summary>
/// Lists ad sources; None is the zero value, so an unassigned field reads None.
/// </summary>
public enum AEAdType
{
    None,
    PubCenter,
    InnerActive,
    MobFox,
    AEAd,
    Nokia,
    Tapjoy,
    Wapstart,
    Vserv,
}
