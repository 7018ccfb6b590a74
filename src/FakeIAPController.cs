/*
 * A small store client that speaks JSON over HTTP. Each request is serialized into a request_data
 * form field and posted by startConnection, which MainLoader runs as a coroutine. On success,
 * startConnection hands the response text to a completion handler. initStore requests a price list
 * and createTransaction requests a purchase. Their handlers deserialize the reply, keep it on the
 * singleton and invoke the stored callback.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FakeIAPController {
    public delegate void ConnectCallback(string message);
    public delegate void PurchaseCallback(FakeTrxResultData result);

    #region data classes
    public class FakeIAPRequestData {
        public string action;
    }
    
    public class FakeProductData {
        public string product_id;
        public string localizedPrice;
        public int price;
        /// <summary>
        /// This is the default product returned when a lookup misses: free, with a zero price
        /// label.
        /// </summary>
        public FakeProductData(string _product_id) {
            price = 0;
            product_id = _product_id;
            localizedPrice = "Rp 0";
        }
    }

    public class FakeTrxData
    {
        public string product_id;
        public string trx_id;
        public string currency;
        public int price;
        public int purchase_time;
        public string purchase_token;
        public string receipt;
    }
    
    public class FakeTrxResultData
    {
        public bool success;
        public FakeTrxData purchase_data;
    }
    #endregion

    #region request  data

    /// <summary>
    /// Serializes with both the inherited action field and product_id.
    /// </summary>
    public class FakeBuyRequestData : FakeIAPRequestData
    {
        public string product_id;
        public FakeBuyRequestData(string _product_id) {
            this.action = "request_trx";
            this.product_id = _product_id;
        }

    }
    #endregion

    #region private rush property
    private EventDelegate.Callback initCallback;
    private PurchaseCallback onPurchaseCallback;
    private static FakeIAPController _instance = null;
    private List<FakeProductData> productList;
    private FakeTrxResultData trxData;
    private bool loaded;
    /// <summary>
    /// Only the most recently started request is kept here; starting another one replaces this
    /// reference.
    /// </summary>
    private IEnumerator connectionRoutine;
    #endregion

    private FakeIAPController() {
        loaded = false;
        productList = new List<FakeProductData>();
    }

    public List<FakeProductData> getProductList() {
        return productList;
    }
    public FakeTrxResultData getLastTrxData() {
        return trxData;
    }
    public bool isLoaded() {
        return loaded;
    }
    public static FakeIAPController getSingleton()
    {
        if (_instance == null)
        {
            _instance = new FakeIAPController();
        }
        return _instance;
    }

    public void initStore(EventDelegate.Callback _onInitComplete)
    {
        string url = string.Empty;
        // With no url, initialization completes at once and productList stays empty, so
        // getProductDetail returns zero-price defaults.
        if (!string.IsNullOrEmpty(url)) {
            this.initCallback = _onInitComplete;
            string data;
            FakeIAPRequestData transRequest = new FakeIAPRequestData();
            transRequest.action = "price_list";
            data = JsonConvert.SerializeObject(transRequest);
            this.connectionRoutine = this.startConnection(url, data, new ConnectCallback(this.initStoreCompleted));
            MainLoader.StartSystemCoroutine(connectionRoutine);
        } else {
            _onInitComplete();
        }
    }

    public void createTransaction(string product_id, PurchaseCallback _onProductPurchase)
    {
        this.onPurchaseCallback = _onProductPurchase;
        string data;
        FakeBuyRequestData transRequest = new FakeBuyRequestData(product_id);
        data = JsonConvert.SerializeObject(transRequest);
        string url = string.Empty;
        this.connectionRoutine = this.startConnection(url, data, new ConnectCallback(this.onPurchaseCompleted));
        MainLoader.StartSystemCoroutine(connectionRoutine);
    }

    public IEnumerator startConnection(string url, string data, ConnectCallback _callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("request_data", data);
        using (WWW connection = new WWW(url, form)) { 
            yield return connection;
            // On a network error only a warning is logged and the callback never runs, so a caller
            // waiting on it gets no reply.
            if (string.IsNullOrEmpty(connection.error)){
                _callback(connection.text);
            } else
            {
                Debug.LogWarning("Error connection to " + url + " : " + connection.error);
            }
        }
    }

    void initStoreCompleted(string textdata)
    {
        // loaded is set before parsing, so it reads true even when the reply fails to deserialize.
        this.loaded = true;
        try { 
            this.productList = JsonConvert.DeserializeObject<List<FakeProductData>>(textdata);
            if (this.initCallback != null)
                this.initCallback();
        }catch(Exception )
        {
            Debug.LogError("data text " + textdata);
        }
    }

    void onPurchaseCompleted(string textdata)
    {
        this.loaded = true;
        try { 
            FakeTrxResultData transResult = JsonConvert.DeserializeObject<FakeTrxResultData>(textdata);
            this.trxData = transResult;
            // The whole raw reply is stored as the receipt. A reply without purchase_data throws
            // here and lands in the catch, which skips the callback.
            this.trxData.purchase_data.receipt = textdata;
            if (this.onPurchaseCallback != null)
                this.onPurchaseCallback(transResult);
        }catch(Exception )
        {
            Debug.LogError("data text " + textdata);
        }
        
    }

    public FakeProductData getProductDetail(string product_id)
    {
        // Linear search. For example, with no product list loaded, any id yields a new zero-price
        // entry and never null.
        foreach (FakeProductData item in productList)
        {
            if (String.Compare(item.product_id, product_id) == 0)
            {
                return item;
            }
        }
        return new FakeProductData(product_id);
    }
}
