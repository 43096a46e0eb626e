namespace BriraVo.RSL10.Adapter
{
    public abstract class BleConfiguration
    {
        public const ushort SearchScanIntervalDefault = 0x78;
        public const ushort SearchScanWindowDefault = 0x32;
        public const ushort ConnectScanIntervalDefault = 0x78;
        public const ushort ConnectScanWindowDefault = 0x32;
        public const ushort ConnectMinIntervalDefault = 0x06;
        public const ushort ConnectMaxIntervalDefault = 0x0c;
        public const ushort ConnectSlaveLatencyDefault = 0x0;
        public const ushort ConnectSupervisionTimeoutDefault = 0x32;
        public const ushort MinConnectionEventLengthDefault = 0x0;
        public const ushort MaxConnectionEventLengthDefault = 0x14;

        public static bool FilterScanDuplicates { get; set; }

        public static bool SupportLesc { get; set; }

        public static ushort MaxAttMtu { get; set; }

        public static ushort SearchScanInterval { get; set; }

        public static ushort SearchScanWindow { get; set; }

        public static ushort ConnectScanInterval { get; set; }

        public static ushort ConnectScanWindow { get; set; }

        public static ushort ConnectMinInterval { get; set; }

        public static ushort ConnectMaxInterval { get; set; }

        public static ushort ConnectSlaveLatency { get; set; }

        public static ushort ConnectSupervisionTimeout { get; set; }

        public static ushort MinConnectionEventLength { get; set; }

        public static ushort MaxConnectionEventLength { get; set; }

        static BleConfiguration()
        {
            FilterScanDuplicates = false;
            SupportLesc = true;
            MaxAttMtu = 247;
            SearchScanInterval = SearchScanIntervalDefault;
            SearchScanWindow = SearchScanWindowDefault;
            ConnectScanInterval = ConnectScanIntervalDefault;
            ConnectScanWindow = ConnectScanWindowDefault;
            ConnectMinInterval = ConnectMinIntervalDefault;
            ConnectMaxInterval = ConnectMaxIntervalDefault;
            ConnectSlaveLatency = ConnectSlaveLatencyDefault;
            ConnectSupervisionTimeout = ConnectSupervisionTimeoutDefault;
            MinConnectionEventLength = MinConnectionEventLengthDefault;
            MaxConnectionEventLength = MaxConnectionEventLengthDefault;
        }
    }
}
