// Stand-in for the Windows Phone Store: a small listing (one consumable, one durable product); a purchase
// answers unpaid unless PurchasesPaid is set (only tests set it); a paid purchase makes an active licence.
using System;
using System.Collections.Generic;
using AE_Unity3d_Library;

namespace MSIAPWrapper
{
    /// <summary>
    /// Callers create a new MSIAP for each call, and state survives because the licence table is
    /// static; every callback runs synchronously before the method returns.
    /// </summary>
    public class MSIAP
    {
        /// <summary>
        /// 购买是否付款，默认否，仅测试设置
        /// </summary>
        internal static bool PurchasesPaid;

        /// <summary>
        /// Licences from paid purchases, keyed by product id and shared by all instances; a repeat
        /// purchase replaces the earlier licence.
        /// </summary>
        static Dictionary<string, ProductLicense> licenses = new Dictionary<string, ProductLicense>();

        /// <summary>
        /// The fixed catalogue; productType holds the ProductType enum name as a string, and the
        /// purchase and delivery code compares against that string.
        /// </summary>
        static ProductListing[] listing = new ProductListing[]
        {
            new ProductListing { productId = "Coins500", name = "500 coins", description = "A bag of coins", formattedPrice = "$0.99", amount = 500, productType = ProductType.Consumable.ToString() },
            new ProductListing { productId = "FullGame", name = "Full game", description = "Every level, no ads", formattedPrice = "$2.99", productType = ProductType.Durable.ToString() },
        };

        public void LoadListingInformationAsync(Action<reslutStruct> callback)
        {
            Dictionary<string, ProductListing> listings = new Dictionary<string, ProductListing>();
            // Builds a fresh dictionary keyed by ProductId on each call; the callback always
            // reports success.
            foreach (ProductListing product in listing)
            {
                listings[product.ProductId] = product;
            }
            callback(new reslutStruct(true, new ListingInformation { Name = "winloader", CurrentMarket = WinPhoneTools.CountryCode, ProductListings = listings }));
        }

        public void RequestProductPurchaseAsync(string productId, bool includeReceipt, Action<reslutStruct> callback)
        {
            // Looks the id up in the catalogue; an unknown id or an unpaid purchase reports
            // failure with a null payload and stores no licence.
            ProductListing product = Array.Find(listing, p => p.ProductId == productId);
            if (!PurchasesPaid || product == null)
            {
                callback(new reslutStruct(false, null));
                return;
            }
            // A paid purchase stores an active licence that never expires; IsConsumable is true
            // when the listing's type string equals the Consumable name.
            licenses[productId] = new ProductLicense { ProductId = productId, IsActive = true, IsConsumable = product.ProductType == ProductType.Consumable.ToString(), ExpirationDate = DateTimeOffset.MaxValue };
            // On success the payload is the product id string, not a listing.
            callback(new reslutStruct(true, productId));
        }

        public void ReportProductFulfillment(string productId)
        {
            ProductLicense license;
            // Fulfilment only deactivates consumable licences; durable licences stay active and
            // unknown ids are ignored.
            if (licenses.TryGetValue(productId, out license) && license.IsConsumable)
            {
                license.IsActive = false;
            }
        }

        public LicenseInformation LicenseInformation
        {
            get
            {
                // A new object is built on each call, but ProductLicenses is the shared static
                // table, so changes made through it are seen by every instance.
                return new LicenseInformation { IsActive = true, ExpirationDate = DateTimeOffset.MaxValue, ProductLicenses = licenses };
            }
        }

        public System.Guid AppId
        {
            get
            {
                return new Guid();
            }
        }
    }

    /// <summary>
    /// Result of a wrapper call: bl is the success flag and obj the payload, which is a
    /// ListingInformation for listings, a product id for purchases, or null on failure.
    /// </summary>
    public struct reslutStruct { public bool bl; public object obj; public reslutStruct(bool bl, object obj) { this.bl = bl; this.obj = obj; } }

    public class ListingInformation
    {
        public uint AgeRating { get; set; }

        public string CurrentMarket { get; set; }

        public string Description { get; set; }

        public string FormattedPrice { get; set; }

        public string Name { get; set; }

        public Dictionary<string, ProductListing> ProductListings { get; set; }
    }

    public class ProductListing
    {
        /// <summary>
        /// These internal fields are filled by object initializers in this assembly; outside code
        /// reads them through the read-only properties below.
        /// </summary>
        internal double amount;
        internal string description;
        internal string formattedPrice;
        internal int group;
        internal Uri imageUri;
        internal string[] keywords;
        internal string name;
        internal int orderInGroup;
        internal string productId;
        internal string productType;
        internal int promotion;
        internal string tag;

        public double Amount { get { return amount; } }

        public string Description { get { return description; } }

        public string FormattedPrice { get { return formattedPrice; } }

        public int Group { get { return group; } }

        public Uri ImageUri { get { return imageUri; } }

        public string[] Keywords { get { return keywords; } }

        public string Name { get { return name; } }

        public int OrderInGroup { get { return orderInGroup; } }

        public string ProductId { get { return productId; } }

        public string ProductType { get { return productType; } }

        public int Promotion { get { return promotion; } }

        internal double multipler = 1;

        internal string requiredVersion = "1.0.0.0";
        public string RequiredVersion { get { return requiredVersion; } }

        public string Tag { get { return tag; } }
    }

    public class LicenseInformation
    {
        public System.DateTimeOffset ExpirationDate
        {
            get;
            set;
        }
        public bool IsActive
        {
            get;
            set;
        }
        public bool IsTrial
        {
            get;
            set;
        }
        public Dictionary<string, ProductLicense> ProductLicenses
        {
            get;
            set;
        }
    }

    public class ProductLicense
    {
        public System.DateTimeOffset ExpirationDate
        {
            get;
            set;
        }
        public bool IsActive
        {
            get;
            set;
        }
        public bool IsConsumable
        {
            get;
            set;
        }
        public string ProductId
        {
            get;
            set;
        }
    }
}
