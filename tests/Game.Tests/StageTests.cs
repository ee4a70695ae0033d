using Xunit;

// World map and single stage play (job 17), driven through the program as a player does.
public class StageTests
{
    const string ToWorldMap = "tap worldMap\nwait 4\n";

    [Fact]
    public void WorldMapShowsSectorsStagesGateAndHidden()
    {
        string map = Play.LastShow(Play.Run(Play.ToHome + "\n" + ToWorldMap + "show"));
        Assert.Contains("scene: worldMap", map);
        Assert.Contains("WorldMap_1/Stage 1 Number  \"Stage 1\"", map.Replace("Stage 1/", ""));
        Assert.Contains("WorldMap_1/Hidden 1", map);
        Assert.Contains("Gate 1 Number  \"0% of the stars\"", map);
        Assert.Contains("WorldMap_2/Stage 8", map);
    }
}
