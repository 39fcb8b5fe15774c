/*
 * Names the keys for saved rest-time settings: one flag, then eight numbered groups TC0 to TC7 of
 * five entries each, then seven BR entries. No member has an explicit value, so each takes its
 * position, running from RestTime_IsEveryDay at 0 to the last member at 47.
 */
namespace RENNOTIA
{
    public enum ESGSDKSave
    {
        #region RestTime
        RestTime_IsEveryDay,

        /// <summary>
        /// Group n starts at 1 + 5n: TC0_PlayTime is 1, TC3_PlayTime is 16, and TC7 runs from 36 to
        /// TC7_RestEnd at 40.
        /// </summary>
        RestTime_TC0_PlayTime,
        RestTime_TC0_RestTime,
        RestTime_TC0_RemainPlayTime,
        RestTime_TC0_RestStart,
        RestTime_TC0_RestEnd,
        RestTime_TC1_PlayTime,
        RestTime_TC1_RestTime,
        RestTime_TC1_RemainPlayTime,
        RestTime_TC1_RestStart,
        RestTime_TC1_RestEnd,
        RestTime_TC2_PlayTime,
        RestTime_TC2_RestTime,
        RestTime_TC2_RemainPlayTime,
        RestTime_TC2_RestStart,
        RestTime_TC2_RestEnd,
        RestTime_TC3_PlayTime,
        RestTime_TC3_RestTime,
        RestTime_TC3_RemainPlayTime,
        RestTime_TC3_RestStart,
        RestTime_TC3_RestEnd,
        RestTime_TC4_PlayTime,
        RestTime_TC4_RestTime,
        RestTime_TC4_RemainPlayTime,
        RestTime_TC4_RestStart,
        RestTime_TC4_RestEnd,
        RestTime_TC5_PlayTime,
        RestTime_TC5_RestTime,
        RestTime_TC5_RemainPlayTime,
        RestTime_TC5_RestStart,
        RestTime_TC5_RestEnd,
        RestTime_TC6_PlayTime,
        RestTime_TC6_RestTime,
        RestTime_TC6_RemainPlayTime,
        RestTime_TC6_RestStart,
        RestTime_TC6_RestEnd,
        RestTime_TC7_PlayTime,
        RestTime_TC7_RestTime,
        RestTime_TC7_RemainPlayTime,
        RestTime_TC7_RestStart,
        RestTime_TC7_RestEnd,

        /// <summary>
        /// Numbering carries on after TC7_RestEnd, so BR_SleepingReminder is 41 and BR_LunchBreak
        /// is 47; inserting a member anywhere above shifts every later number.
        /// </summary>
        RestTime_BR_SleepingReminder,
        RestTime_BR_BabyAlarmReminder,
        RestTime_BR_SleepStart,
        RestTime_BR_SleepEnd,
        RestTime_BR_BurshTeeth,
        RestTime_BR_Lunch,
        RestTime_BR_LunchBreak,
        #endregion
    }
}
