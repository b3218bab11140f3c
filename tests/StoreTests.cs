/*
 * Checks, on a fresh launch, which requests the purchasing manager refuses and how the economy
 * manager changes and announces the coin balance.
 */
using UnityEngine;

public class StoreTests : GameTest
{
    [Fact]
    public void StoreBuysOnlyItsProductsAndRestoresOnlyOnApplePlatforms()
    {
        LoaderScene.Start();
        GameStorePurchasingManager store = GameStorePurchasingManager.SharedGameStorePurchasingManager;
        // A declined purchase, a product the store lacks and an unsupported restore are each
        // logged, and none of them changes the coins.
        store.BuyProduct("coins_100");
        store.BuyProduct("coins_1000");
        store.RestorePurchases();
        Assert.Equal(LoaderScene.InitialFreeCoins, Coins);
        Assert.Matches("Purchase of coins_100 failed: PaymentDeclined\\n.*coins_1000 is not available for purchase.\\n.*RestorePurchases: not supported on LinuxPlayer", log.ToString());
    }

    [Fact]
    public void CoinsAreAddedAndRemovedAndEachChangeIsAnnounced()
    {
        LoaderScene.Start();
        int changes = 0;
        GameEconomyManager.OnCoinBalanceChangedEvent onChange = () => changes++;
        // The event is static, so the handler is removed before asserting; 50 free coins + 30 - 45
        // = 35, with one announcement for each call.
        GameEconomyManager.OnCoinBalanceChanged += onChange;
        GameEconomyManager.SharedGameEconomyManager.AddCoins(30);
        GameEconomyManager.SharedGameEconomyManager.RemoveCoins(45);
        GameEconomyManager.OnCoinBalanceChanged -= onChange;
        Assert.Equal((35, 2), (Coins, changes));
    }
}
