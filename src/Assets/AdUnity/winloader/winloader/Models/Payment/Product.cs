/*
 * Describes one delivered product in a TransactionCompleted event; the AE store path fills the
 * package fields from gift-pack goods, while the MSIAP path fills ImageUri, ProductType and Tag.
 */
using System;

/// <summary>
/// 产品类
/// </summary>
public class Product
{
    public StoreType Store { get { return store; } set { store = value; } }

    public double Amount { get { return amount; } set { amount = value; } }

    public string Description { get { return description; } set { description = value; } }

    public string Name { get { return name; } set { name = value; } }

    public Uri ImageUri { get; set; }

    public string ProductId { get { return productId; } set { productId = value; } }

    public string ProductType { get { return productType; } set { productType = value; } }

    public string Tag { get { return tag; } set { tag = value; } }

    public string PackageId { get { return packageId; } set { packageId = value; } }

    public string PackageName { get { return packageName; } set { packageName = value; } }

    public string PackageImageUrl { get { return packageImageUrl; } set { packageImageUrl = value; } }

    StoreType store;

    /// <summary>
    /// Stays 1 when the source gives no amount, as for AE store items that have no goods.
    /// </summary>
    double amount = 1;

    /// <summary>
    /// String fields start empty rather than null, while ImageUri starts as null.
    /// </summary>
    string description = string.Empty;

    string name = string.Empty;

    string productId = string.Empty;

    string productType = string.Empty;

    string tag = string.Empty;

    //礼包id,可以为空
    string packageId = string.Empty;

    //礼包名称，可以为空
    string packageName = string.Empty;

    //礼包图片，可以为空
    string packageImageUrl = string.Empty;
}
