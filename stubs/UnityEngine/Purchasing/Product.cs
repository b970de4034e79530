// Stand-in for the engine's billing product types: a product's id, payout and store title, and the failure reasons.
using System;

namespace UnityEngine.Purchasing
{
    public enum PayoutType
    {
        Other,
        Currency,
        Item,
        Resource
    }

    public enum PurchaseFailureReason
    {
        UserCancelled,
        PaymentDeclined
    }

    public class PayoutDefinition
    {
        public PayoutType type;
        public string subtype;
        public double quantity;
    }

    public class ProductDefinition
    {
        public string id;
        public PayoutDefinition payout;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class InvalidProductTypeException : Exception
    {
    }
}
