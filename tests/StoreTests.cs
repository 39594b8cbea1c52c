/*
 * Tests the purchaser against the test store, which answers every purchase unpaid unless
 * answerPaidForTests is set. Purchaser() clears the purchaser's two private static store fields by
 * reflection, because static fields would otherwise carry over from an earlier test. It then makes
 * a new purchaser, so the store is set up only when Start runs on the first frame. Results are
 * read from the console log and the saved barnacle count.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : SceneTest
{
    /// <summary>A purchaser as at a new launch: the store is not set up until its Start.</summary>
    static Purchaser Purchaser()
    {
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        return Make<Purchaser>("Purchaser");
    }

    [Fact]
    public void PurchasesAreAnsweredUnpaidAndOnlyAPaidOneAddsBarnacles()
    {
        Purchaser purchaser = Purchaser();
        // The first frame runs Start, which sets up the store and logs the pass.
        Assert.Contains("OnInitialized: PASS", Log(() => Engine.Frame()));
        string log = Log(() =>
        {
            purchaser.Buy1000Barnacles();
            purchaser.Buy5000Barnacles();
            purchaser.Buy10000Barnacles();
        });
        // Each declined purchase logs its own failure and adds no barnacles.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'barnacles1000', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'barnacles5000', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'barnacles10000', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(0, PlayerPrefsManager.GetBarnacles());

        UnityPurchasing.answerPaidForTests = true;
        // Starting from 7 shows each paid pack adds its amount: 7 + 1000 = 1007, + 5000 = 6007, +
        // 10000 = 16007.
        PlayerPrefsManager.SetBarnacles(7);
        purchaser.Buy1000Barnacles();
        Assert.Equal(1007, PlayerPrefsManager.GetBarnacles());
        purchaser.Buy5000Barnacles();
        Assert.Equal(6007, PlayerPrefsManager.GetBarnacles());
        purchaser.Buy10000Barnacles();
        Assert.Equal(16007, PlayerPrefsManager.GetBarnacles());
    }

    [Fact]
    public void AnUnknownProductIsCompletedWithoutBarnacles()
    {
        Purchaser purchaser = Purchaser();
        Engine.Frame();
        // gems is a product the purchaser does not handle.
        PurchaseEventArgs gems = new PurchaseEventArgs(new Product(new ProductDefinition("gems", "gems", ProductType.Consumable), true));
        // Starting from Pending makes the next assert prove ProcessPurchase returned Complete.
        PurchaseProcessingResult result = PurchaseProcessingResult.Pending;

        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: 'gems'", Log(() => result = purchaser.ProcessPurchase(gems)));
        Assert.Equal(PurchaseProcessingResult.Complete, result);
        Assert.Equal(0, PlayerPrefsManager.GetBarnacles());
    }

    [Fact]
    public void BuyAndRestoreAreRefusedBeforeSetUpAndRestoreAsksTheStoreOnAppleOnly()
    {
        Purchaser purchaser = Purchaser();
        // Before the first frame, both buy and restore are refused with a log line.
        Assert.Contains("BuyProductID FAIL. Not initialized.", Log(purchaser.Buy1000Barnacles));
        Assert.Contains("RestorePurchases FAIL. Not initialized.", Log(purchaser.RestorePurchases));

        Engine.Frame();
        // Linux refuses restore. iPhone and macOS both go ahead, iPhone logging the continuation
        // result and macOS logging that it started.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log(purchaser.RestorePurchases));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Log(purchaser.RestorePurchases));
        Application.platform = RuntimePlatform.OSXPlayer;
        Assert.Contains("RestorePurchases started", Log(purchaser.RestorePurchases));
    }
}
