/*
 * Declares integer-backed enumerations. One holds disconnect reasons, one holds skill type codes
 * split into passive and active ranges, and one holds PvP interaction kinds whose last member
 * counts the others.
 */
using UnityEngine;

namespace nsNetwork
{
    /// <summary>
    /// Only 0 and 1 name concrete reasons, while REASON_DISCONNECT_LAST sits at 20, leaving values
    /// 2 through 19 unnamed.
    /// </summary>
    internal enum REASON
    {
        REASON_DISCONNECT = 0,
        REASON_DISCONNECT_DUPLICATE_LOGIN = 1,
        REASON_DISCONNECT_LAST = 20,
    }
    
    #region game constant
    /// <summary>
    /// Passive codes run 1 to 22 and active codes run 31 to 39, leaving 23 to 30 unassigned between
    /// the two groups.
    /// </summary>
    internal enum SKILL_TYPE
	{
		SKILL_TYPE_PASSIVE_FEVER_GAUGE					= 1,
		SKILL_TYPE_PASSIVE_FEVER_TIME     				= 2,
		SKILL_TYPE_PASSIVE_TWOSECOND_TIME     	        = 3,
		SKILL_TYPE_PASSIVE_COMBO					= 4,
		SKILL_TYPE_PASSIVE_FEVER						= 5,
		SKILL_TYPE_PASSIVE_DOUBLE						= 6,
		SKILL_TYPE_PASSIVE_SCORE						= 7,
		SKILL_TYPE_PASSIVE_GOLD			            	= 8,
		SKILL_TYPE_PASSIVE_HP						= 9,
        SKILL_TYPE_PASSIVE_CONDITION_COMBO              = 10,
		SKILL_TYPE_PASSIVE_CONDITION_DOUBLE				= 11,
		SKILL_TYPE_PASSIVE_CONDITION_UNDER_HP_COMBO     = 12,
		SKILL_TYPE_PASSIVE_CONDITION_UPPER_HP_COMBO     = 13,
		SKILL_TYPE_PASSIVE_CONDITION_FEVER_COMBO        = 14,
		SKILL_TYPE_PASSIVE_CONDITION_FEVER_DOUBLE		= 15,
		SKILL_TYPE_PASSIVE_DAMAGE_CRITICAL			    = 16,
		SKILL_TYPE_PASSIVE_DAMAGE_IGNORE			    = 17,
		SKILL_TYPE_PASSIVE_DOT_DAMAGE					= 18,
		SKILL_TYPE_PASSIVE_DOT_HP					= 19,
		SKILL_TYPE_PASSIVE_MIN_DAMAGE				    = 20,
		SKILL_TYPE_PASSIVE_CONDITION_ATTRIBUTE_DAMAGE   = 21,
        SKILL_TYPE_PASSIVE_CONDITION_FAILCRASH_DAMAGE_IGNORE = 22,

		SKILL_TYPE_ACTIVE_CRASH_HORIZONTAL          = 31,
		SKILL_TYPE_ACTIVE_CRASH_VERTICAL            = 32,
		SKILL_TYPE_ACTIVE_CRASH_CROSS               = 33,
		SKILL_TYPE_ACTIVE_CRASH_RANDOM              = 34,
		SKILL_TYPE_ACTIVE_PAINT_HORIZONTAL          = 35,
		SKILL_TYPE_ACTIVE_PAINT_VERTICAL            = 36,
		SKILL_TYPE_ACTIVE_PAINT_CROSS               = 37,
		SKILL_TYPE_ACTIVE_PAINT_RANDOM              = 38,
		SKILL_TYPE_ACTIVE_HP			            = 39,
	};
	#endregion

    #region rank

    /// <summary>
    /// Members after the first take implicit consecutive values, so failCrash is 4.
    /// </summary>
    internal enum ePvpInteractionType
    {
        normalAttackOffend = 0,
        normalAttackDefend,
        skillOffend,
        skillDefend,
        failCrash,
        /// <summary>
        /// Equals 5, the number of members above it, only while new members are inserted before
        /// this one.
        /// </summary>
        PvpInteractionTypeSize,                 //! Simply Value Of Last Enum 
    };

    #endregion
}
