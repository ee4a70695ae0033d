/*
 * Runs the game from scripted player commands (newline-separated taps, waits, types and shows) and
 * checks the printed screen dumps. Most tests start from AtGacha, the walk to the gacha. Birth
 * answers the birth-date prompt, which opening the medal or stamina shop brings up first.
 * Splitting the output on "> show" gives one segment after each show, so [^1] is the last dump and
 * [^2] the one before it. The paid-purchase test instead boots the host in this process with its
 * output captured, so it can set the store's next answer between two commands.
 */
using System;
using System.IO;
using Xunit;

// Gacha and shop, each run from the start: a new guest reaches home, goes through the guided
// tutorials (the gacha's one is a free draw) and then visits the gacha, which lists the server's draws.
public class ShopTests
{
    /// <summary>
    /// Each step ends in a newline, so the walk can be concatenated directly with further commands.
    /// </summary>
    static readonly string AtGacha = Play.ToHomeAfterTutorials + "tap gacha\nwait 3\n";

    /// <summary>
    /// The year is counted back from the current year, so the typed age stays the same whatever
    /// year the test runs; month and day are always 1.
    /// </summary>
    static string Birth(int age) { return "type YYYY " + (DateTime.Now.Year - age) + "\ntype MM 1\ntype DD 1\ntap Yes\nwait 2\n"; }

    [Fact]
    public void GachaDrawShowsCharacterAndRedrawPaysAgain()
    {
        // The first draw (tap Buy) is followed by a redraw from the result screen's Menu1/Buy
        // button.
        string output = Play.Run(AtGacha + "tap Item0\nwait 1\ntap Buy\nwait 4\nshow\ntap Menu1/Buy\nwait 4\nshow");
        // Segment [^2] is the text printed by the first show, before the redraw.
        string first = output.Split("> show")[^2];
        Assert.Contains("\"Gold 700\"", first);
        Assert.Contains("GachaResult/Info/Name", first);
        string second = Play.LastShow(output);
        // The assertions imply a draw of Item0 costs 300 gold: 700 after the first draw, 400 after
        // the redraw.
        Assert.Contains("\"Gold 400\"", second);
        Assert.Contains("GachaResult/Menu1/Buy/Label  \"Price 300\"", second);
    }

    [Fact]
    public void DrawOfThreeListsTheCharactersAndOpensOne()
    {
        string output = Play.Run(AtGacha + "tap Item2\nwait 1\ntap Buy\nwait 5\nshow\ntap Background_List/List1/Effect/Attach3/2\nwait 3\nshow");
        string list = output.Split("> show")[^2];
        // The three-character draw leaves 100 gold and shows a price of 900 for the next one.
        Assert.Contains("\"Gold 100\"", list);
        Assert.Contains("GachaList_New/Background_List/List1/Effect/Attach3/2  [i", list);
        Assert.Contains("GachaList_New/Menu1/Buy/Label  \"Price 900\"", list);
        Assert.Contains("GachaResult/Menu2/Close", Play.LastShow(output));
    }

    [Fact]
    public void DrawWithoutEnoughGoldIsRefused()
    {
        string redraw = "tap Menu1/Buy\nwait 4\n";
        // Four draws of Item0 are attempted in total: gold goes 700, 400, 100, and the fourth (300
        // needed, 100 held) is refused.
        string show = Play.LastShow(Play.Run(AtGacha + "tap Item0\nwait 1\ntap Buy\nwait 4\n" + redraw + redraw + redraw + "show"));
        Assert.Contains("\"Not enough gold.\"", show);
        Assert.Contains("\"Gold 100\"", show);
        Assert.DoesNotContain("GachaResult/", show);
    }

    [Fact]
    public void BirthDateComesBeforeTheFirstShop()
    {
        // After the birth date is entered, the shop is closed and opened again, so the second show
        // must reach the medal shop with no prompt.
        string output = Play.Run(AtGacha + "tap GlobalTopInfo/Medal\nwait 1\nshow\n" + Birth(30) + "tap quitButton\nwait 1\ntap GlobalTopInfo/Medal\nwait 1\nshow");
        Assert.Contains("BirthDate/Input/YYYY BG/YYYY  \"2000\"  (input)", output);
        string show = Play.LastShow(output);
        Assert.DoesNotContain("BirthDate/", show);
        Assert.Contains("medalShop/Manager/Grid/1/itemLabel  \"10 medals\"", show);
    }

    [Fact]
    public void MedalShopBuysStaminaWithOwnedMedals()
    {
        // Item 22 is a stamina pack; its confirmation is shown, then Yes buys it.
        string output = Play.Run(AtGacha + "tap GlobalTopInfo/Medal\nwait 1\n" + Birth(30) + "tap apShop\nwait 1\ntap apShop/Manager/Grid/22/UserAction\nwait 1\nshow\ntap Yes\nwait 2\nshow");
        Assert.Contains("Msg  \"Stamina x10 Buy this item?\"", output.Split("> show")[^2]);
        string show = Play.LastShow(output);
        // 100 medals minus 9 leaves 91, and stamina rises from 6 to 16, past the cap of 6.
        Assert.Contains("\"Medals 91\"", show);
        Assert.Contains("\"Stamina 16 / 6\"", show);
        Assert.Contains("\"Stamina purchase complete.\"", show);
    }

    // The options' customer support page and the shop's two notices (TradeLaw, CashPayment) each
    // show their own text.
    [Fact]
    public void SupportPageAndShopNoticesShowTheirTexts()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Option\nwait 1\ntap Customer\nwait 1\nshow\ntap Close\nwait 1\ntap Close\nwait 1\n"
            + "tap GlobalTopInfo/Medal\nwait 1\n" + Birth(30) + "tap TradeLaw\nwait 1\nshow\ntap Close\nwait 1\ntap CashPayment\nwait 1\nshow");
        // There are three shows, so [^3], [^2] and [^1] are the support page, TradeLaw and
        // CashPayment in that order.
        string[] shows = output.Split("> show");
        Assert.Contains("Policy/Scroll/Desc  \"For questions or problems, write to customer support.\"", shows[^3]);
        Assert.Contains("Policy/Scroll/Desc  \"Cancelling a purchase: medals once used cannot be refunded.\"", shows[^2]);
        Assert.Contains("Policy/Scroll/Desc  \"Payment: medals are paid through the store, at the price it shows before you pay.\"", shows[^1]);
    }

    [Fact]
    public void InAppPurchaseIsCancelledAndCreditsNothing()
    {
        string output = Play.Run(AtGacha + "tap GlobalTopInfo/Medal\nwait 1\n" + Birth(30) + "tap medalShop/Manager/Grid/1/UserAction\nwait 2\nshow", "--log");
        // The debug log (standard error, after the commands' output): the store call, then the game's cancel path
        // closes the waiting box.
        int store = output.IndexOf("invokeShopAction shop_medal, itemIdx : 1");
        // The cancel must come after the store call in the log, so the search starts at the store
        // call's position.
        Assert.True(store > 0 && output.IndexOf("PopupIAP Close()", store) > 0);
        string show = Play.LastShow(output);
        Assert.Contains("\"Medals 100\"", show);
        Assert.DoesNotContain("Popup_IAP", show);
        Assert.DoesNotContain("MsgBoxRoot/", show);
    }

    [Fact]
    public void StaminaShopSendsShortMedalsToTheMedalTab()
    {
        // Each draw of Item1 closes its result screen; the assertions imply three draws take the
        // medals from 100 to 10.
        string medalDraw = "tap Item1\nwait 1\ntap Buy\nwait 4\ntap Menu1/Close\nwait 2\n";
        string output = Play.Run(AtGacha + medalDraw + medalDraw + medalDraw + "tap GlobalTopInfo/Stamina\nwait 1\n" + Birth(30)
            + "show\ntap apShop/Manager/Grid/23/UserAction\nwait 1\ntap Yes\nwait 1\nshow\ntap Yes\nwait 1\nshow");
        string[] shows = output.Split("> show");
        // The stamina shop tab is active and shows 10 medals, too few for item 23, so Yes leads to
        // the go-to-medal-shop question.
        Assert.Contains("apShop/background  [button_06_3]", shows[shows.Length - 3]);
        Assert.Contains("\"Medals 10\"", shows[shows.Length - 3]);
        Assert.Contains("Go to the medal shop?", shows[shows.Length - 2]);
        Assert.Contains("medalShop/background  [button_06_3]", shows[shows.Length - 1]);
        Assert.Contains("\"Medals 10\"", shows[shows.Length - 1]);
    }

    // The one paid purchase: booted in this process so that the test itself tells the store stand-in to answer the
    // next purchase with a receipt; the game sends it for validation and the server credits the product's medals.
    [Fact]
    public void PaidPurchaseIsValidatedAndCredited()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Host.Out;
        // A fresh temporary folder per run keeps the saved data separate from other tests; finally
        // deletes it.
        string data = Path.Combine(Path.GetTempPath(), "nemo-shop-" + Guid.NewGuid().ToString("N"));
        Host.Out = output;
        try
        {
            Host.Boot(true, data);
            // This reuses the same script as Play.Run, sent one line at a time to the in-process
            // host.
            foreach (string line in (AtGacha + "tap GlobalTopInfo/Medal\nwait 1\n" + Birth(30)).Split('\n'))
                Host.Run(line);
            // This is armed only after the birth date is entered, so it answers the purchase from
            // grid row 2 below.
            AndroidNative.PayNextPurchaseForTest("{\"purchaseData\":\"{\\\"productId\\\":\\\"nemo.medal.30\\\"}\"}");
            foreach (string line in new[] { "tap medalShop/Manager/Grid/2/UserAction", "wait 2", "show" })
                Host.Run(line);
        }
        finally
        {
            // Shut down first, then restore the console writer, so any output during shutdown
            // still goes to the capture.
            Host.Shutdown();
            Host.Out = console;
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
        string show = Play.LastShow(output.ToString());
        // The product grants 30 medals, taking the player from 100 to 130.
        Assert.Contains("\"Medals 130\"", show);
        Assert.DoesNotContain("Popup_IAP", show);
    }

    // The medal list dragged up until its fifth row, the big pack, shows.
    const string ToBigPack = "drag 360 340 360 1140\nrelease\nwait 1\n";

    [Theory]
    [InlineData(14, true)]
    [InlineData(18, false)]
    public void MinorCapRefusesTheBigPackUnderSixteen(int age, bool refused)
    {
        string output = Play.Run(AtGacha + "tap GlobalTopInfo/Medal\nwait 1\n" + Birth(age) + ToBigPack + "tap medalShop/Manager/Grid/5/UserAction\nwait 2\nshow", "--log");
        Assert.Equal(refused, Play.LastShow(output).Contains("\"This exceeds the monthly purchase limit for your age.\""));
        // When the age cap refuses the pack, the store must not be called at all; an 18-year-old
        // reaches the store call for item 5.
        Assert.Equal(!refused, output.Contains("invokeShopAction shop_medal, itemIdx : 5"));
    }
}
