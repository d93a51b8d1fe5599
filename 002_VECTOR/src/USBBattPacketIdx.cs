namespace VECTOR
{
    /// <summary>
    /// Places of the four-byte float values in the second packet of the battery board's report
    /// (the same offsets DTFForm.HwCommands.cs reads as numbers).
    /// </summary>
    public static class USBBattPacketIdx
    {
        public const int PACK_I_BATT_CHARGE = 14;
        public const int PACK_I_BATT_DISCHARGE = 22;
        public const int PACK_I_BATT_WH = 42;
        public const int PACK_I_BATT_mAH = 46;
        public const int PACK_I_BAT_MINUTES = 50;
    }
}
