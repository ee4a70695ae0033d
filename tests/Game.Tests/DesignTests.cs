using System;
using System.IO;
using UnityEngine;
using Xunit;

// The shipped design data, loaded through designData as the opening and title scenes load it.
public class DesignTests
{
    // Also the loader of the other in-process tests (InfoTests, PuzzleTests).
    internal static designData Load()
    {
        UnityPlayer.Reset();
        UnityPlayer.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        AssetBundleManager.m_localResourcesLoad = true;
        designData design = new GameObject("design").AddComponent<designData>();
        design.xmlLoadDesignLanguage();
        design.GetEnvironment(null);
        design.LoadDesignData();
        return design;
    }

    [Fact]
    public void ShippedTablesHoldWhatTheJobsReadAndMissingKeysGiveEmptyRows()
    {
        designData design = Load();
        Assert.Equal("1", design.getEnvironment("LOCAL_RESOURCE_USE"));
        Assert.Equal("127.0.0.1", design.getGameConfig("GAME_SERVER_IP"));
        Assert.True(design.m_dicDesignFixedPuzzle[1].isCrash(1, 0));
        Assert.False(design.m_dicDesignFixedPuzzle[1].isCrash(0, 0));
        Assert.True(designData.getShopItem(designData.stDesignShop.eShopType.medal_shop, 1).m_nCost > 0);
        // Every event name StatisticsManager is given in the code has its row (one without is dropped).
        foreach (string name in new[] { "createAccount", "startTutorial", "completeTutorial", "playQuest", "playTower", "playPvp", "userGradeUp_D1",
            "userGradeUp_C2", "userGradeUp_C1", "userGradeUp_B2", "userGradeUp_B1", "userGradeUp_A2", "userGradeUp_A1", "userGradeUp_S", "userGradeUp_SS" })
            Assert.NotNull(designData.getStatistics(name));

        Assert.Equal("", design.getGameConfig("NO_SUCH_KEY"));
        Assert.Equal(0, design.getCharacter(999).m_tId);
        Assert.Null(design.GetTutorial(999));
    }

    [Fact]
    public void PartySkillIsTakenFromThePlayingCharacterFirstAtItsSlotLevel()
    {
        designData design = Load();
        short condition = 0;
        int value = 0;
        // Character 1 carries skill 101 (type 16), character 2 skill 102 (type 22).
        Assert.True(design.getSkill(16, 1, 2, 1, 1, 3, 0, 0, ref condition, ref value));
        Assert.Equal(3000, condition);
        Assert.Equal(50, value);
        Assert.False(design.getSkill(16, 2, 2, 1, 0, 0, 0, 0, ref condition, ref value));
    }
}
