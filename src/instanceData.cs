/*
 * Holds per-user data in two public struct fields. One is a user record with score, gold, cash,
 * action points, stage progress, item and character slots, tutorial step and times. The other
 * holds ten character values next to a user id. The lifecycle methods are empty, so the component
 * only keeps what other code assigns.
 */
using UnityEngine;

public class instanceData : MonoBehaviour {

    /// <summary>
    /// The states are numbered 0 to 3, so stateSize takes 4, the number of states.
    /// </summary>
    public enum eUserState
    {
        stateTitle          = 0,
        stateWorldMap       = 1,
        stateSinglePlay     = 2,
        statePvpPlay        = 3,
        stateSize
    }

    /// <summary>
    /// Both records are structs, so copying _m_User into a local copies the values, and changes
    /// must be assigned back to the field.
    /// </summary>
    public stInstanceUser _m_User = new stInstanceUser();

    public struct stInstanceUser
    {
        public int m_nUserId;

        public string m_strUserKey;
        public string m_strUserName;

        public int m_nScore;
        public int m_nGold;
        public int m_nCash;

        public short m_tNormalKey;

        public short m_tSingleActionPoint;
        public Time m_tmSingleActionPointRefreshTime;

        public short m_tMultiActionPoint;
        public Time m_tmMultiActionPointRefreshTime;

        /// <summary>
        /// The stage, slot and point fields are shorts, holding -32768 to 32767.
        /// </summary>
        public short m_tCurrentStage;
        public short m_tMaximumStage;

        public short m_tItemSlot1;
        public short m_tItemSlot2;
        public short m_tItemSlot3;

        public short m_tCharacterSlot1;
        public short m_tCharacterSlot2;
        public short m_tCharacterSlot3;

        /// <summary>
        /// As a byte, the tutorial step ranges from 0 to 255.
        /// </summary>
        public byte m_byTutorialStep;

        public Time m_tmTutorialTime;

        public Time m_tmCreateTime;
        public Time m_tmLastLogOutTime;
    }

    public stInstanceUserCharacter _m_Character = new stInstanceUserCharacter();

    public struct stInstanceUserCharacter
    {
        public int m_nUserId;

        public short m_tCharacter1;
        public short m_tCharacter2;
        public short m_tCharacter3;
        public short m_tCharacter4;
        public short m_tCharacter5;
        public short m_tCharacter6;
        public short m_tCharacter7;
        public short m_tCharacter8;
        public short m_tCharacter9;
        public short m_tCharacter10;
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
