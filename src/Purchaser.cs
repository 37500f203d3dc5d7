/*
 * Sets up Unity IAP with four consumable products, starts purchases by product id, and adds coins
 * to StatisticsData when the store reports a purchase. The store controller and extension provider
 * are static, so all instances share one initialization. InitializePurchasing registers the
 * products, and the store answers asynchronously through OnInitialized or OnInitializeFailed. Only
 * after OnInitialized has stored both interfaces can BuyProductID start a purchase; before that it
 * just logs. Purchase results arrive through ProcessPurchase or OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;


public class Purchaser : MonoBehaviour, IStoreListener
{
    public StatisticsData sData;
    public static string productSupportDev = "support_1";
    public static string productCoinsSmall = "coins_small";
    public static string productCoinsMedium = "coins_medium";
    public static string productCoinsLarge = "coins_large";
    private int smallReward = 2000;
    private int mediumReward = 5000;
    private int largeReward = 10000;
    /// <summary>
    /// Static, so the result of one initialization is shared by every Purchaser and is not
    /// requested again while it is set.
    /// </summary>
    private static IStoreController m_StoreController;          //интерфейс контроллера, обеспечивает Unity Purchasing
    private static IExtensionProvider m_StoreExtensionProvider; // интерфейс предоставляет доступ к определенному поставщику платформы

    void Start()
    {
        if (m_StoreController == null) //если покупки еще не инициализированы
        {
            InitializePurchasing();
        }
    }
    /// <summary>
    /// Returns at once if already initialized; otherwise registers the products and starts the
    /// asynchronous store setup.
    /// </summary>
    public void InitializePurchasing() //инициализация покупок
    {
        if (IsInitialized())   
        {
            return;
        }
        // Every product is Consumable, so the store lets each one be bought again after
        // ProcessPurchase completes it.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); //стандартный модуль покупок
        builder.AddProduct(productSupportDev, ProductType.Consumable); //добавляется продукт который можно покупать много раз      
        builder.AddProduct(productCoinsSmall, ProductType.Consumable);
        builder.AddProduct(productCoinsMedium, ProductType.Consumable);
        builder.AddProduct(productCoinsLarge, ProductType.Consumable);
        // Returns before the store answers; until OnInitialized runs, IsInitialized stays false
        // and purchases only log a failure.
        UnityPurchasing.Initialize(this, builder); //инициализация покупок
    }

    bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //при нажатии на покупку
    public void BuySupportDev() 
    {
        BuyProductID(productSupportDev); //передача id продукта на покупку
    }

    public void BuyCoinsSmall()
    {
        // The coin window is closed before the purchase is requested, so it closes even when
        // BuyProductID then fails.
        AnimationController.instance.CloseCoinDonate();
        BuyProductID(productCoinsSmall);

    }

    public void BuyCoinsMedium()
    {
        AnimationController.instance.CloseCoinDonate();
        BuyProductID(productCoinsMedium);

    }

    public void BuyCoinsLarge()
    {
        AnimationController.instance.CloseCoinDonate();
        BuyProductID(productCoinsLarge);

    }

    /// <summary>
    /// Starts a purchase only when the store is initialized and the product exists and is
    /// available; every other case just logs a message.
    /// </summary>
    void BuyProductID(string productId) // покупка продукта
    {
        if (IsInitialized()) //если покупки инициализированы
        {
            Product product = m_StoreController.products.WithID(productId); //получение продукта по определенному id

            if (product != null && product.availableToPurchase) //если продукт найден и его можно купить
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product); //вызов метода InitiatePurchase для покупок
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    

    /// <summary>
    /// Matches the product id with an ordinal comparison. The support product only logs a
    /// thank-you, and coin products add their fixed amount, e.g. coins_medium adds 5000 to coinsGD.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, productSupportDev, StringComparison.Ordinal)) //string.equals сравнивает две строки и требует указать метод сравнения
        {
            Debug.Log("Thanks For Help");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productCoinsSmall, StringComparison.Ordinal))
        {
            sData.coinsGD += smallReward;
        }

        else if (String.Equals(args.purchasedProduct.definition.id, productCoinsMedium, StringComparison.Ordinal))
        {
            sData.coinsGD += mediumReward;
        }

        else if (String.Equals(args.purchasedProduct.definition.id, productCoinsLarge, StringComparison.Ordinal))
        {
            sData.coinsGD += largeReward;
        }


        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
 
        // Returning Complete for every product, recognized or not, tells the store the purchase is
        // finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id together with the failure reason; no game state is changed.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
