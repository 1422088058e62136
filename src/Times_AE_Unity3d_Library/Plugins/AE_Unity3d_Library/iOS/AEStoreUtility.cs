/// <summary>
/// Holds string constants for payment parameter keys and event names, each equal to its own
/// identifier, plus enums for store and product kinds.
/// </summary>
internal static class PaymentParameter
{
    public const string Country = "Country";
    public const string DeviceId = "DeviceId";
    public const string ProductName = "ProductName";
    public const string Store = "Store";
    public const string Payment = "Payment";
    public const string Count = "Count";
}

internal static class PaymentEvent
{
    public const string Launch = "Launch";
    public const string EnterStore = "EnterStore";
    public const string Order = "Order";
    public const string Checkout = "Checkout";
}

public enum StoreType
{
    None,
    AEStore,
    Chinamobile,
    MSIAP,
}

/// <summary>
/// Member order matches MSIAPWrapper.ProductType, so a numeric cast between the two keeps Durable
/// and Consumable paired.
/// </summary>
public enum ProductType
{
    Unknown,
    Durable,
    Consumable,
}
