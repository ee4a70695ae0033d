/// <summary>
/// none is 0, so a default or unset field reads as none rather than normal.
/// </summary>
public enum eStageType
{
    none,
    normal,
    hidden,
    multi,
    multi_ai,
    tower,

    /// <summary>
    /// Count sentinel, equal to the number of real stage kinds.
    /// </summary>
    cntMax,
    stage_battle_main = 2, // stDesignStage.m_byStageType of a gate (key) stage, MakeStage.cs:534
}
