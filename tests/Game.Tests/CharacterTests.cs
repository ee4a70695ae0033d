using Xunit;

// Characters, each run from the start. A new guest owns party 1 (Rin, Mizu, Tsuchi) and one spare of
// each design character (Rin, Mizu, Tsuchi, Rai); the guided tutorials (Play.ToHomeAfterTutorials) add a third Mizu
// (the gacha tutorial's free draw) and leave the character screen free. The inventory lists by grade, highest first:
// Rai, Tsuchi x2, Mizu x3, Rin x2, the party's copy of each before the spares.
// Skill change / reset has no test: no screen calls SendChangeSkill, SendInitializeSkill or the
// TopPopUpSkillChange/Initialize popups.
public class CharacterTests
{
    static readonly string AtCharacters = Play.ToHomeAfterTutorials + "tap character\nwait 3\n";

    const string Cell = "inventory/list/grid/inventoryItem/";

    [Fact]
    public void InventoryListsCharactersAndInfoShowsOne()
    {
        string output = Play.Run(AtCharacters + "show\ntap " + Cell + "item1/1\nwait 1\nshow");
        string list = output.Substring(output.IndexOf("> show"));
        Assert.Contains("inventory/count/label  \"Characters 8 / 50\"", list);
        Assert.Contains(Cell + "item1/1/icon  [i4]", list);
        Assert.Contains(Cell + "item3/8/icon  [i1]", list);
        string info = Play.LastShow(output);
        Assert.Contains("CharacterInfo/characterSet/name  \"Rai\"", info);
        Assert.Contains("CharacterInfo/characterSet/description/levelSet/level  \"Lv.1 / 80\"", info);
        Assert.Contains("CharacterInfo/buttonSet/change/label  \"Join the party\"", info);
    }

    // The attribute key's first press sorts high to low (Rai first), the second low to high (Rin first).
    [Fact]
    public void AttributeSortTurnsAround()
    {
        string output = Play.Run(AtCharacters + "tap inventory/sort/attribute\nwait 1\nshow\ntap inventory/sort/attribute\nwait 1\nshow");
        string second = Play.LastShow(output);
        string first = output.Substring(0, output.Length - second.Length);
        Assert.Contains(Cell + "item1/1/icon  [i4]", Play.LastShow(first));
        Assert.Contains(Cell + "item1/1/icon  [i1]", second);
        Assert.Contains(Cell + "item3/8/icon  [i4]", second);
        Assert.Contains("inventory/sort/attribute/arrow  [inventory_arrow_down]", second);
    }

    // Grade N and fire only: the two Rins stay.
    [Fact]
    public void FilterKeepsChosenGradeAndAttribute()
    {
        string show = Play.LastShow(Play.Run(AtCharacters + "tap inventory/sort/filter\nwait 1\ntap grade_all\ntap grade_1\ntap attr_all\ntap attr_1\ntap ok\nwait 1\nshow"));
        Assert.Contains("inventory/count/label  \"Characters 2 / 50\"", show);
        Assert.Contains("inventory/sort/filter/label  \"Filter on\"", show);
        Assert.Contains(Cell + "item2/2/icon  [i1]", show);
        Assert.DoesNotContain("[i2]", show);
        Assert.DoesNotContain("[i4]", show);
    }

    // Rai into slot 3 of party 1 (207); leaving makes party 1 the active party (213) and home shows it.
    [Fact]
    public void PartyChangeReachesHome()
    {
        string output = Play.Run(AtCharacters + "tap " + Cell + "item1/1\nwait 1\ntap change\nwait 1\ntap party3rd\nwait 1\nshow\ntap quitButton\nwait 3\nshow", "--log");
        string home = Play.LastShow(output);
        Assert.Contains("partySlot/Scroll/Grid/1/character3Set/character3Name  \"Rai\"", output.Substring(0, output.Length - home.Length));
        Assert.Contains("RecvCharacterActiveParty", output);
        Assert.Contains("scene: home", home);
        Assert.Contains("Home/Character/Char3  <c4>", home);
    }

    // A long press on Rai dropped on party 1's second slot set puts Rai there; the leader stays.
    [Fact]
    public void DragOntoTheSecondSlotChangesIt()
    {
        string show = Play.LastShow(Play.Run(AtCharacters + "touch 160 340\nwait 5\ndrag 160 340 360 940\nrelease\nwait 2\nshow"));
        Assert.Contains("partySlot/Scroll/Grid/1/character2Set/character2Name  \"Rai\"", show);
        Assert.Contains("partySlot/Scroll/Grid/1/character1Set/character1Name  \"Rin\"", show);
    }

    // Rin (party slot 1) with the spare Rin and the spare Mizu: 1 + 2 x (1 + 100) exp is level 6, the same
    // character adds 5 max levels (grade N to R) and a skill level; closing the result reopens the enchant.
    [Fact]
    public void EnchantShowsResultAndReopens()
    {
        string output = Play.Run(AtCharacters + "tap partySlot/Scroll/Grid/1/character1Set\nwait 1\ntap enchant\nwait 1\n"
            + "tap " + Cell + "item2/7\ntap " + Cell + "item5/5\nwait 1\nshow\ntap enchant\nwait 6\nshow\ntap TouchClose\nwait 2\nshow");
        string reopened = Play.LastShow(output);
        string before = output.Substring(0, output.Length - reopened.Length);
        string result = Play.LastShow(before);
        Assert.Contains("Enchant/cost/label  \"Gold 20\"", Play.LastShow(before.Substring(0, before.Length - result.Length)));
        Assert.Contains("EnchantResult/Info/Level  \"Lv.6 / 25\"", result);
        Assert.Contains("EnchantResult/Info/Grade  [c_r_grade]", result);
        Assert.Contains("EnchantResult/Info/SkillSet/SkillLevel  \"Skill Lv.2\"", result);
        Assert.Contains("Enchant/owner/description/exp/label  \"EXP 203 / 210\"", reopened);
        Assert.Contains("\"Gold 980\"", reopened);
    }

    [Fact]
    public void EnchantWithoutMaterialIsRefused()
    {
        string show = Play.LastShow(Play.Run(AtCharacters + "tap partySlot/Scroll/Grid/1/character1Set\nwait 1\ntap enchant\nwait 1\ntap enchant\nwait 1\nshow"));
        Assert.Contains("\"Choose a material first.\"", show);
        Assert.DoesNotContain("EnchantResult", show);
    }

    // Rai is in no party: sold for its grade's price (UR, 2000 gold).
    [Fact]
    public void SellCharacter()
    {
        string show = Play.LastShow(Play.Run(AtCharacters + "tap " + Cell + "item1/1\nwait 1\ntap sell\nwait 1\ntap Yes\nwait 2\nshow"));
        Assert.Contains("\"Character sold.\"", show);
        Assert.Contains("inventory/count/label  \"Characters 7 / 50\"", show);
        Assert.Contains("\"Gold 3000\"", show);
        Assert.DoesNotContain("[i4]", show);
    }

    // 100 medals at 10 each: a party slot and nine inventory extensions; the tenth is short and leads to the
    // shop (which asks the birth date first).
    [Fact]
    public void ExtendInventoryAndPartyWithMedals()
    {
        string extend = "tap count/extend\nwait 1\ntap Yes\nwait 1\ntap OK\nwait 1\n";
        string output = Play.Run(AtCharacters + extend + "show\ntap partySlot/slot/slot4\nwait 1\ntap Yes\nwait 1\ntap OK\nwait 1\nshow\n"
            + extend + extend + extend + extend + extend + extend + extend + extend + "tap count/extend\nwait 1\ntap Yes\nwait 1\nshow\ntap Yes\nwait 2\nshow");
        string shop = Play.LastShow(output);
        string rest = output.Substring(0, output.Length - shop.Length);
        string ask = Play.LastShow(rest);
        rest = rest.Substring(0, rest.Length - ask.Length);
        string party = Play.LastShow(rest);
        string first = Play.LastShow(rest.Substring(0, rest.Length - party.Length));
        Assert.Contains("inventory/count/label  \"Characters 8 / 55\"", first);
        Assert.Contains("\"Medals 90\"", first);
        Assert.Contains("partySlot/slot/slot4/label  \"4\"", party);
        Assert.Contains("partySlot/Scroll/Grid/4/character1Set", party);
        Assert.Contains("inventory/count/label  \"Characters 8 / 95\"", ask);
        Assert.Contains("\"Not enough medals.\\nGo to the medal shop?\"", ask);
        Assert.Contains("Popup_BirthDate_Parent", shop);
    }

    [Fact]
    public void RequiredExpPerLevelFollowsRank()
    {
        Assert.Equal(180, ManageScript.GetRequireExpEachLevel(1));
        Assert.Equal(500, ManageScript.GetRequireExpEachLevel(2));
        Assert.Equal(1250, ManageScript.GetRequireExpEachLevel(3));
        Assert.Equal(3125, ManageScript.GetRequireExpEachLevel(4));
        Assert.Equal(5500, ManageScript.GetRequireExpEachLevel(5));
        Assert.Equal(1, ManageScript.GetRequireExpEachLevel(0));
    }
}
