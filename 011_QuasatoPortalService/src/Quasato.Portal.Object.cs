namespace Quasato.Portal.Object
{
    using System.Collections.Generic;

    /// <summary>
    /// How many times the user did one action (the LogActions statistics).
    /// </summary>
    public class ActionCount
    {
        /// <summary>The action's name.</summary>
        public string Name;

        /// <summary>How many times it was done.</summary>
        public int Count;
    }

    /// <summary>
    /// The action counts that StatsService.LogActions sends.
    /// </summary>
    public class ActionCountList : List<ActionCount>
    {
        public ActionCountList()
        {
        }

        public ActionCountList(IDictionary<string, int> actionCounts)
        {
            foreach (KeyValuePair<string, int> actionCount in actionCounts)
            {
                ActionCount item = new ActionCount();
                item.Name = actionCount.Key;
                item.Count = actionCount.Value;
                this.Add(item);
            }
        }
    }

    // The other data types of the portal services, passed and returned by the proxies; nothing
    // in the program builds or reads their members.
    public class ActionPercentage
    {
    }

    public class AdditionalInfo
    {
    }

    public class AdditionalInfoColumn
    {
    }

    public class BasicCompatibility
    {
    }

    public class BasicCompatibilityValue
    {
    }

    public class BasicFunctionality
    {
    }

    public class CompatibilityResult
    {
    }

    public class CompatibilityStatistic
    {
    }

    public class CompatibilityValue
    {
    }

    public class ConnectionType
    {
    }

    public class Country
    {
    }

    public class CurrencyCode
    {
    }

    public class DeliveryType
    {
    }

    public class Device
    {
    }

    public class DeviceQuery
    {
    }

    public class DeviceType
    {
    }

    public class FaqEntry
    {
    }

    public class Firmware
    {
    }

    public class Functionality
    {
    }

    public class InfoEnumType
    {
    }

    public class IntegrationDates
    {
    }

    public class Language
    {
    }

    public class LocalizedText
    {
    }

    public class Manufacturer
    {
    }

    public class News
    {
    }

    public class NewsCategory
    {
    }

    public class OEM
    {
    }

    public class Permission
    {
    }

    public class Poll
    {
    }

    public class PollLine
    {
    }

    public class Product
    {
    }

    public class ProductsRelationship
    {
    }

    public class Role
    {
    }

    public class ShopBill
    {
    }

    public class ShopBillingInformation
    {
    }

    public class ShopCart
    {
    }

    public class ShopProduct
    {
    }

    public class ShopProductCategory
    {
    }

    public class ShopProductCategoryName
    {
    }

    public class ShopProductDescription
    {
    }

    public class ShopProductInstance
    {
    }

    public class ShopProductPrice
    {
    }

    public class ShopProductType
    {
    }

    public class ShopTransaction
    {
    }

    public class StatsClient
    {
    }

    public class StatsClientInfoList
    {
    }

    public class SubProduct
    {
    }

    public class SupportRequest
    {
    }

    public class User
    {
    }

    public class UserInfo
    {
    }

    public class Version
    {
    }

    public class WP
    {
    }

    public class WP1KeyInfo
    {
    }

    public class WPXTKeyInfo
    {
    }

    public class WebLog
    {
    }
}
