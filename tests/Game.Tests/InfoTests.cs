using System;
using UnityEngine;
using Xunit;

// The rules of the player's state (ManageInformation) that the screens rest on: levels from exp, which
// party may start, what a server amount sets, and the interrupted single play kept across a restart.
public class InfoTests
{
    static ManageInformation Info()
    {
        designData design = DesignTests.Load();
        ManageInformation info = new GameObject("MyInformation").AddComponent<ManageInformation>();
        info.design = design;
        return info;
    }

    // User level: the highest row whose start exp is reached (level 2 at 100, 3 at 250), the last row
    // (10 at 3200) beyond; character levels likewise, with the next level's start as the requirement.
    [Fact]
    public void LevelsFollowTheDesignExpRows()
    {
        ManageInformation info = Info();
        Assert.Equal(new short[] { 1, 1, 2, 2, 3, 10, 10 }, Array.ConvertAll(new long[] { 0, 99, 100, 249, 250, 3200, 999999 }, e => info.getLevel(e)));
        Assert.Equal(10, info.design.m_lastDesignLevel);
        Assert.Equal(new short[] { 1, 2, 3, 100 }, Array.ConvertAll(new[] { 9, 10, 30, 999999 }, e => info.getCharacterLevel(e)));
        Assert.Equal(30, info.getRequirementTotalExp(10));
        Assert.Equal(49500, info.getRequirementTotalExp(999999));
    }

    // A party starts only when it exists, has a leader and every filled slot holds an owned character.
    [Fact]
    public void OnlyAPartyOfOwnedCharactersWithALeaderStarts()
    {
        ManageInformation info = Info();
        info.m_dicCharacter[11] = default(stInstanceUserCharacter);
        info.m_dicCharacter[12] = default(stInstanceUserCharacter);
        info.m_Party[0] = new stUserParty { m_partyId = 1, slot1 = 11, slot2 = 12 };
        info.m_Party[1] = new stUserParty { m_partyId = 2, slot2 = 11 };
        info.m_Party[2] = new stUserParty { m_partyId = 3, slot1 = 11, slot3 = 99 };
        Assert.True(info.validateStartAtParty(1));
        Assert.False(info.validateStartAtParty(2));   // no leader
        Assert.False(info.validateStartAtParty(3));   // a character the player does not own
        Assert.False(info.validateStartAtParty(4));   // never set
        Assert.False(info.validateStartAtParty(0));
        Assert.False(info.validateStartAtParty(6));
    }

    // A server amount replaces the holding of its kind; medals are split into bought and event medals.
    [Fact]
    public void ServerAmountsSetTheHoldingOfTheirKind()
    {
        ManageInformation info = Info();
        info.realCash = 30;
        info.updateItem(eItemType.item_type_medal, 100);
        info.updateItem(eItemType.item_type_gold, 500);
        info.updateItem(eItemType.item_type_bomb, 4);
        Assert.Equal((100, 70, 500, (short)4), (info.cash, info.eventCash, info.money, info.itemSlot1));
    }
}
