namespace RENNOTIA
{
    /// <summary>
    /// Named SGTextConst ids.
    /// </summary>
    public static class SGTextIndex
    {
        public const int SG_CONTROLLER_HINT_RESET_4 = 1215;    //  brushing
        public const int SG_CONTROLLER_HINT_RESET_5 = 1216;    //  meal
        public const int SG_CONTROLLER_HINT_RESET_6 = 1217;    //  lunch break
    }
}
