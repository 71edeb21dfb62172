/*
 * Runs the shop, exchange, hammer shop and cumulative top-up popups through a local Run. Run
 * merges default shop and exchange replies with each test's own replies and strips carriage
 * returns, so multi-line text can be asserted with "\n". Scripts are built from the Shop, NotIAP
 * and Exchange prefixes. Settings set the VIP points that lock exchange cards, and the static
 * UM_InAppPurchaseManager.Paid flag decides whether a store purchase succeeds.
 */
using System.Collections.Generic;
using System.IO;
using Player;
using StandIn;
using Xunit;

/// <summary>The shop (card, SMS and in-app top-up), the exchange, the hammer shop and the cumulative top-up.</summary>
public class ShopTests
{
    /// <summary>
    /// Spawns, initialises and shows the shop. Scripts append their own steps after the trailing
    /// newline.
    /// </summary>
    const string Shop = "spawn PopupShopManager\ncall PopupShopManager.Init - -\ncall PopupShopManager.Show\n";
    /// <summary>
    /// Switches off the in-app tab, which the shop opens on, before another tab is toggled on.
    /// </summary>
    const string NotIAP = "toggle toggleIAP off\n";
    const string Exchange = "spawn PopupExchangeManager\ncall PopupExchangeManager.Init - -\ncall PopupExchangeManager.Show\n";

    // The shop and the exchange keep their first answer for the program's run (static), so every test gives the same.
    static string Run(string script, Settings settings, params string[] answers)
    {
        var all = new Dictionary<string, string>
        {
            ["RequestShop"] = @"{""sms"":{""headline"":8785,""Viettel"":{""15000"":{""chip"":12000,""gold"":5,""sms"":""NAP lan""}},""Mobifone"":{""15000"":{""chip"":12000,""gold"":5,""sms"":""MNAP lan""}}},
                ""card"":{""Viettel"":{""10000"":{""chip"":10000,""gold"":10},""20000"":{""chip"":22000,""gold"":20}}},
                ""inapp"":{""1"":{""chip"":100000,""gold"":100,""android"":""chip.1"",""ios"":""i1""},""5"":{""chip"":600000,""gold"":600,""android"":""chip.5"",""ios"":""i5""}}}",
            ["RequestExchangeData"] = @"{""gold_to_card"":{""provider"":[""viettel"",""mobifone""],""rate"":{""10000"":12000,""50000"":60000}},
                ""vip_exchange_card"":[10000,50000,50000],""gold_to_chip"":{""1000"":100000}}",
        };
        // Pairs are name then reply. A trailing unpaired item is skipped, and a test's reply
        // replaces the default of the same name.
        for (int i = 0; i + 1 < answers.Length; i += 2) all[answers[i]] = answers[i + 1];
        return Harness.Run(script, all, settings).Replace("\r", "");
    }

    [Fact]
    public void ShopTabsFillFromTheShopAnswer()
    {
        // With no settings, the in-app tab shows the "5" pack's price and chips, and the card tab
        // lists one line per card value, each ending in "\n".
        string output = Run(Shop + "dump panelIAP\n" + NotIAP + "toggle toggleCard on\ndump txtCardCost", null);
        Assert.Contains("txtPrice: \"4.99$\"", output);
        Assert.Contains("txtChip: \"600.000\"", output);
        Assert.Contains("txtCardCost: \"Thẻ cào 10.000\nThẻ cào 20.000\n\"", output);
    }

    [Fact]
    public void CardTopUpChecksTheCodesThenSendsThePriceShownAndCreditsOnce()
    {
        // A 6-digit pin is rejected locally. A 10-digit pin with price 20000 reaches the confirm
        // popup and is sent.
        const string card = Shop + NotIAP + "toggle toggleCard on\ntype inputCardPin 123456\ntype inputCardSerial 1234567890\nclick btnChargingCard\ndump txtError\n"
            + "type inputCardPin 1234567890\ntype priceProvider 20000\nclick btnChargingCard\ndump popupConfirm\nclick btnConfrimSend\ndump popupPurchased";
        string output = Run(card, null, "RequestShopCard", @"{""status"":""1"",""msg"":""Nạp thành công"",""items"":{""chip"":5200000,""gold"":20020,""vippoint"":20}}");
        Assert.Contains("txtError: \"Mã nạp thẻ không hợp lệ!\"", output);
        Assert.Contains("txtConfrimPrice: \"20.000 VND\"", output);
        Assert.Contains("\"provider\":\"mobifone\",\"price\":\"20000\",\"pin\":\"1234567890\"", output);
        // Splitting into two pieces means exactly one callback. CHIP is then taken from the
        // reply's items.
        Assert.Equal(2, output.Split("callback _callBackShopCard()").Length);
        Assert.Equal(5200000, MyInfo.CHIP);

        // Status "0" shows the reply's message and fires no callback.
        output = Run(card, null, "RequestShopCard", @"{""status"":""0"",""msg"":""Thẻ đã dùng""}");
        Assert.Contains("txtContent: \"Thẻ đã dùng\"", output);
        Assert.DoesNotContain("callback", output);
    }

    [Fact]
    public void SmsItemAsksToConfirmThenOpensTheSmsUrl()
    {
        // The confirm text is the SMS body over the headline number, and the url carries the body
        // with the space encoded as %20.
        string output = Run(Shop + NotIAP + "toggle toggleSMS on\nclick objItemSMS(Clone)/btnBuy\ndump Full\nclick Full/btnOk", null);
        Assert.Contains("txtContent: \"NAP lan\ngửi 8785\"", output);
        Assert.Contains("open url: sms:8785?&body=NAP%20lan", output);
    }

    [Fact]
    public void InAppPurchaseIsNotPaidUnlessTheStoreSaysSo()
    {
        const string buy = Shop + "click objItemInApp(Clone)/btnBuy\ndump Alert";
        const string paid = @"{""status"":1,""msg"":""OK"",""items"":{""items"":{""chip"":5600000,""gold"":20600,""vippoint"":5}}}";
        // Without Paid the store fails, so the failure alert shows and no payment request is sent.
        string output = Run(buy, null, "RequestPaymentInAppAndroid", paid);
        Assert.Contains("txtContent: \"Giao dịch không thành công.\"", output);
        Assert.DoesNotContain("api RequestPaymentInAppAndroid", output);

        // The finally block resets the static flag, so later tests still see an unpaid store.
        UM_InAppPurchaseManager.Paid = true;
        try { output = Run(buy, null, "RequestPaymentInAppAndroid", paid); }
        finally { UM_InAppPurchaseManager.Paid = false; }
        // The Android request carries the pack's android product id, and CHIP is read from the
        // nested items.items.
        Assert.Contains("\"os\":\"googleplay\",\"product_id\":\"chip.1\",\"purchase_token\":\"token-chip.1\"", output);
        Assert.Contains("callback _callBackShopCard()", output);
        Assert.Equal(5600000, MyInfo.CHIP);
    }

    [Fact]
    public void ExchangeLocksCardsByVipThenTradesGoldForCardAndChips()
    {
        // With vipPoint 1 some cards show a lock. The first card's confirm text uses the rate of
        // 12000 Gold for a 10000 card and the first provider. The chip trade then sends the 1000
        // Gold key.
        string output = Run(Exchange + "dump trsfCardParentItem\nclick objItemCard(Clone)/btnCard\ndump popupFull\nclick popupFull/btnOk\n"
            + "toggle toggleCard off\ntoggle toggleChip on\nclick objItemChip(Clone)/btnChip\nclick popupFull/btnOk", new Settings { vipPoint = 1 },
            "RequestExchangeCard", @"{""code"":"""",""message"":""Đổi thẻ thành công"",""items"":{""chip"":5000000,""gold"":8000,""vippoint"":5}}");
        Assert.Contains("txtLock: \"VIP 2\"", output);
        Assert.Contains("txtContent: \"Dùng 12.000 Gold đổi thẻ cào 10.000.\"", output);
        Assert.Contains("\"provider\":\"viettel\",\"value\":\"10000\"", output);
        Assert.Contains("callback _onExchanged(Đổi thẻ thành công)", output);
        Assert.Equal(8000, MyInfo.GOLD);
        Assert.Contains("\"gold\":\"1000\"", output);
    }

    [Fact]
    public void ExchangeChipErrorShowsTheMessageAndAHighVipLevelUnlocksEveryCard()
    {
        // With vipPoint 500 no card shows a lock. Error code E2 shows its message in panelNoti.
        string output = Run(Exchange + "dump trsfCardParentItem\ntoggle toggleCard off\ntoggle toggleChip on\nclick objItemChip(Clone)/btnChip\nclick popupFull/btnOk\ndump PopupExchangeManager/panelNoti", new Settings { vipPoint = 500 },
            "RequestExchangeChip", @"{""code"":""E2"",""message"":""Không đủ Gold""}");
        Assert.Contains("txtValue: \"50.000\"", output);
        Assert.DoesNotContain("txtLock", output);
        Assert.Contains("txtNoti: \"Không đủ Gold\"", output);
    }

    [Fact]
    public void ExchangeShowsTheChipsWithNoCardProviderAndWaitsForTheRatesAfterAVipChange()
    {
        // With no providers or rates, the card tab is absent while the chip item still shows.
        string output = Run(Exchange + "dump PopupExchangeManager", null,
            "RequestExchangeData", @"{""gold_to_card"":{""provider"":[],""rate"":{}},""vip_exchange_card"":[],""gold_to_chip"":{""1000"":100000}}");
        Assert.Contains("objItemChip(Clone)/txtChip: \"100.000\"", output);
        Assert.DoesNotContain("toggleCard", output);
        var log = new StringWriter();
        using (var session = new Session(new Settings(), log, TextWriter.Null))
        {
            session.Start();
            // With a pending VIP change, the exchange must open without an exception and leave its
            // panel hidden.
            GameHelper.IsChangeVippoint = true;
            session.Run(new StringReader(Exchange), false);
        }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.False(Engine.Find("PopupExchangeManager/panel").activeSelf);
    }

    [Fact]
    public void HammerShopIsNotPaidAndTheFreeHammerHasNoVideo()
    {
        // Opens the hammer shop, tries to buy and to take the free iron hammer. It then sets
        // hammer slot 2 to 5 through CapNhatBuaSauKhiMua, and the dump shows txtHammers[1].
        string output = Run(@"spawn PopupEventManager
call PopupEventManager.Show
call PopupEventManager.RequestToInitPig
click btnShopGold
dump shopPig
click trsfShopGold/objItemShop(Clone)/BtnApp
dump AlertController
click btnFreeIron
dump AlertController
call EvenDapHeo.CapNhatBuaSauKhiMua 2 5
dump objEvenDapHeo/txtHammers[1]", null, "RequestAdsFreeHammer", @"{""status"":1,""adsk"":""k7""}", "RequestToInitPig", @"{""iron_hammer"":""1"",""silver_hammer"":""0"",""gold_hammer"":""2"",""data"":[],
            ""shop"":[{""item"":[{""id"":""31"",""price_vnd"":""20000"",""price_usd"":""0.99"",""turn"":""5"",""store_id"":""hammer.gold.5""}]},{""item"":[]}]}");
        string[] dumps = output.Split("> dump");
        // The item's turn of 5 is shown on its button.
        Assert.Contains("TxtTurn: \"5 BÚA\"", dumps[1]);
        Assert.Contains("txtContent: \"Giao dịch không thành công.\"", dumps[2]);
        Assert.Contains("txtContent: \"Hiện không có video nào khả dụng, vui lòng quay lại sau\"", dumps[3]);
        // The call's first argument 2 updates txtHammers[1], so it counts from one.
        Assert.Contains("txtHammers[1]: \"5\"", dumps[4]);
    }

    [Fact]
    public void CumulativeTopUpShowsTheTotalAndEachMilestoneThenCloseUpdatesHomeChips()
    {
        // From a total of 250000 with index 0 received: the 100000 step shows received, the 200000
        // step reached and the 500000 step not reached. Closing after CHIP is set to 7000000
        // refreshes the home chip text.
        string output = Run("call HomeControllerV2.ShowNapTichLuy\ndump panelNapTichLuy\ncall MyInfo.set_CHIP 7000000\nclick panelNapTichLuy/btnClose\ndump panelUI/txtChip",
            null, "RequestNapTichLuy", @"{""status"":""1"",""total"":""250000"",""receive_index"":[0],""config"":[{""total"":""100000"",""chip"":""50000"",""wheel"":""1""},
            {""total"":""200000"",""chip"":""120000"",""wheel"":""2""},{""total"":""500000"",""chip"":""400000"",""wheel"":""5""}]}");
        Assert.Contains("txtCurMoney: \"250.000 VND\"", output);
        Assert.Matches("\"100.000 VND\"(.|\n)*sprReceived(.|\n)*\"200.000 VND\"(.|\n)*sprReached(.|\n)*\"5\"\n.*sprNotReached", output);
        Assert.Contains("panelUI/txtChip: \"7.000.000\"", output);

        // Status "0" with no total shows "0 VND".
        output = Run("spawn PopupNapTichLuy\ncall PopupNapTichLuy.Init\ndump PopupNapTichLuy", null, "RequestNapTichLuy", @"{""status"":""0"",""config"":[]}");
        Assert.Contains("txtCurMoney: \"0 VND\"", output);
    }
}
