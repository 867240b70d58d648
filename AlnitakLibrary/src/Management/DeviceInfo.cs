namespace AlnitakLibrary.Management
{
    /// <summary>One unit found by the port scan.</summary>
    public class DeviceInfo
    {
        public DeviceInfo(string comPort, int productNumber, string serialNumber, Drivers driverType)
        {
            ComPort = comPort;
            ProductNumber = productNumber;
            SerialNumber = serialNumber;
            DriverType = driverType;
        }

        public string ComPort { get; }
        public int ProductNumber { get; }
        public string SerialNumber { get; }
        public Drivers DriverType { get; }

        public string FriendlyName => NameOf(DriverType) + " on " + ComPort;

        /// <summary>The kind of unit that answers the ping with this product number.</summary>
        public static Drivers KindOf(int productNumber)
        {
            switch (productNumber)
            {
                case 99: return Drivers.FlipFlat;
                case 98: return Drivers.DustCover;
                case 20: return Drivers.XL2;
                default: return Drivers.FlatMan;
            }
        }

        public static string NameOf(Drivers kind)
        {
            switch (kind)
            {
                case Drivers.FlipFlat: return "Flip-Flat";
                case Drivers.DustCover: return "Dust Cover";
                case Drivers.XL2: return "Flat-Man XL2";
                default: return "Flat-Man";
            }
        }
    }
}
