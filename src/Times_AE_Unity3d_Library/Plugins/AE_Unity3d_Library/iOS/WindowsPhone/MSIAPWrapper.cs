/*
 * Declares a second ProductType whose members and numbering match the global one.
 */
namespace MSIAPWrapper
{
    public enum ProductType
    {
        Unknown,
        Durable,
        Consumable
    }
}
