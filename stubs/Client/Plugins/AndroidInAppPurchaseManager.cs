// Stand-in for the Android plug-in's Google Play billing: set-up and product listing succeed; a purchase answers unpaid unless a test sets TestPaid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum GooglePurchaseState {
    PURCHASED
}

public class GoogleProductTemplate {
    public float Price { get; private set; }
    public string PriceCurrencyCode { get; private set; }
    public string LocalizedPrice { get; private set; }

    public GoogleProductTemplate(float price, string currencyCode, string localizedPrice) {
        Price = price;
        PriceCurrencyCode = currencyCode;
        LocalizedPrice = localizedPrice;
    }
}

public class GooglePurchaseTemplate {
    public string SKU { get; private set; }
    public string orderId { get; private set; }
    public GooglePurchaseState state { get; private set; }
    public string originalJson { get; private set; }
    public string signature { get; private set; }

    public GooglePurchaseTemplate(string sku, string orderId, string originalJson, string signature) {
        SKU = sku;
        this.orderId = orderId;
        state = GooglePurchaseState.PURCHASED;
        this.originalJson = originalJson;
        this.signature = signature;
    }
}

public class BillingResult {
    public bool isSuccess { get; private set; }
    public GooglePurchaseTemplate purchase { get; private set; }

    public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase = null) {
        this.isSuccess = isSuccess;
        this.purchase = purchase;
    }
}

/// <summary>What the store told the game: the products' details and the purchases not yet consumed.</summary>
public class BillingInventory {
    internal readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

    public List<GooglePurchaseTemplate> Purchases { get; private set; } = new List<GooglePurchaseTemplate>();

    public GoogleProductTemplate GetProductDetails(string sku) {
        GoogleProductTemplate product;
        products.TryGetValue(sku, out product);
        return product;
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
    /// <summary>Set only by a test's own call: while true, a purchase answers paid. Nothing in the game sets it.</summary>
    public static bool TestPaid;

    // The store's state is the device's, not the game object's: it outlives the object, as the game's
    // billing set-up (done once a process) expects.
    private static readonly List<string> skus = new List<string>();
    private static readonly List<GooglePurchaseTemplate> owned = new List<GooglePurchaseTemplate>();
    private static readonly BillingInventory inventory = new BillingInventory();
    private readonly System.Random orderNumbers = new System.Random();

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client {
        get { return Instance; }
    }

    public BillingInventory Inventory {
        get { return inventory; }
    }

    public void AddProduct(string sku) {
        if (!skus.Contains(sku)) skus.Add(sku);
    }

    public void Connect() {
        AnswerLater(delegate { ActionBillingSetupFinished?.Invoke(new BillingResult(true)); });
    }

    /// <summary>The stand-in store has no price list: every product is listed, with no price.</summary>
    public void RetrieveProducDetails() {
        AnswerLater(delegate {
            foreach (string sku in skus) {
                Inventory.products[sku] = new GoogleProductTemplate(0f, string.Empty, string.Empty);
            }
            Inventory.Purchases.Clear();
            Inventory.Purchases.AddRange(owned);
            ActionRetrieveProducsFinished?.Invoke(new BillingResult(true));
        });
    }

    /// <summary>No payment can be made here: the purchase fails unless a test has set TestPaid. The
    /// stand-in holds no store key, so a paid purchase carries no signature.</summary>
    public void Purchase(string sku) {
        AnswerLater(delegate {
            if (!TestPaid) {
                Debug.Log("AndroidInAppPurchaseManager: " + sku + " not paid");
                ActionProductPurchased?.Invoke(new BillingResult(false));
                return;
            }
            string orderId = string.Format("GPA.{0:D4}-{1:D4}-{2:D4}-{3:D5}", orderNumbers.Next(10000), orderNumbers.Next(10000),
                orderNumbers.Next(10000), orderNumbers.Next(100000));
            string json = JsonSerializer.Serialize(new Dictionary<string, object> {
                { "orderId", orderId },
                { "productId", sku },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            });
            GooglePurchaseTemplate purchase = new GooglePurchaseTemplate(sku, orderId, json, string.Empty);
            owned.Add(purchase);
            Inventory.Purchases.Add(purchase);
            ActionProductPurchased?.Invoke(new BillingResult(true, purchase));
        });
    }

    public void Consume(string sku) {
        AnswerLater(delegate {
            GooglePurchaseTemplate purchase = owned.Find(p => p.SKU == sku);
            if (purchase != null) owned.Remove(purchase);
            ActionProductConsumed?.Invoke(new BillingResult(purchase != null, purchase));
        });
    }
}
