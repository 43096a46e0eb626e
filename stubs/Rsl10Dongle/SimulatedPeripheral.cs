// Stand-in for the RSL10 dongle: the one remote peripheral that the simulated radio reaches,
// with its advertising data, GATT database, connection state and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rsl10Dongle
{
    public class SimulatedPeripheral
    {
        public const string CustomServiceUuid = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";
        public const string CustomWriteUuid = "6e400002-b5a3-f393-e0a9-e50e24dcca9e";
        public const string CustomIndicateUuid = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";

        public const string FotaServiceUuid = "b2152466-d600-11e8-9f8b-f2801f1b9fd1";

        public const byte Read = 0x02, WriteWithoutResponse = 0x04, Write = 0x08, Notify = 0x10, Indicate = 0x20;

        public SimulatedPeripheral()
        {
            Build();
        }

        /// <summary>
        /// The device id the FOTA service reports; a firmware image must carry the same.
        /// </summary>
        public static byte[] DeviceId { get; } = Encoding.ASCII.GetBytes("BriraVo-RSL10-01");

        /// <summary>
        /// Whether the peripheral runs its bootloader (FOTA mode) rather than its application.
        /// </summary>
        public bool InBootloader { get; private set; }

        /// <summary>
        /// The firmware versions: 6-byte id and 16-bit version (major.minor.revision in 4.4.8 bits).
        /// </summary>
        public byte[] BootloaderVersion { get; private set; } = Version("BOOTLD", 0x1000);

        public byte[] StackVersion { get; private set; } = Version("FOTA  ", 0x2300);

        public byte[] AppVersion { get; private set; } = Version("APPTST", 0x1100);

        /// <summary>
        /// The build id of the BLE stack with the FOTA service.
        /// </summary>
        public byte[] StackBuildId { get; private set; } = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();

        /// <summary>
        /// The data characteristic of the FOTA service, present in the bootloader only.
        /// </summary>
        public GattAttribute FotaData { get; private set; }

        /// <summary>
        /// The characteristic whose write of 01 reboots the application into the bootloader.
        /// </summary>
        public GattAttribute FotaEnter { get; private set; }

        private static byte[] Version(string id, ushort version) => Encoding.ASCII.GetBytes(id).Concat(BitConverter.GetBytes(version)).ToArray();

        private static byte[] FotaUuid(int number) => Uuid128(FotaServiceUuid.Replace("d600", "d6" + number.ToString("00")));

        /// <summary>
        /// Builds the GATT database and advertising lists of the running firmware.
        /// </summary>
        private void Build()
        {
            Attributes.Clear();
            ServiceUuids16.Clear();
            ServiceUuids128.Clear();
            var fota = new List<(byte[] Uuid, int Properties, byte[] Value)>
            {
                (FotaUuid(2), Read, DeviceId),
                (FotaUuid(3), Read, BootloaderVersion),
                (FotaUuid(4), Read, StackVersion),
                (FotaUuid(5), Read, AppVersion),
                (FotaUuid(6), Read, StackBuildId),
                (FotaUuid(7), WriteWithoutResponse, new byte[1]),
            };
            if (InBootloader)
            {
                fota.Insert(0, (FotaUuid(1), WriteWithoutResponse | Notify, new byte[0]));
                ServiceUuids128.Add(Guid.Parse(FotaServiceUuid));
            }
            else
            {
                AddService(Uuid16(0x180F), (Uuid16(0x2A19), Read | Notify, new byte[] { 87 }));
                AddService(Uuid128(CustomServiceUuid),
                    (Uuid128(CustomWriteUuid), Read | WriteWithoutResponse | Write, Encoding.ASCII.GetBytes("hello")),
                    (Uuid128(CustomIndicateUuid), Read | Indicate, new byte[0]));
                ServiceUuids16.Add(0x180F);
                ServiceUuids128.Add(Guid.Parse(CustomServiceUuid));
            }
            AddService(Uuid128(FotaServiceUuid), fota.ToArray());
            FotaData = Attributes.FirstOrDefault(attribute => attribute.Type.SequenceEqual(FotaUuid(1)));
            FotaEnter = Attributes.First(attribute => attribute.Type.SequenceEqual(FotaUuid(7)));
        }

        /// <summary>
        /// Reboots into the bootloader.
        /// </summary>
        public void EnterBootloader()
        {
            InBootloader = true;
            Build();
        }

        /// <summary>
        /// Reboots with a received image: one built for another BLE stack is a new stack with the FOTA service, after which the
        /// bootloader runs again; one built for the running stack is the application, which then runs.
        /// </summary>
        public void Apply(byte[] image)
        {
            var info = new ImageInfo(image);
            InBootloader = !info.BuildId.SequenceEqual(StackBuildId);
            if (InBootloader)
            {
                StackBuildId = info.BuildId;
                StackVersion = info.Version;
            }
            else
                AppVersion = info.Version;
            Build();
        }

        public string Name { get; set; } = "Sensor";

        /// <summary>
        /// The random static address, LSB first as on the air.
        /// </summary>
        public byte[] Address { get; } = { 0x55, 0x44, 0x33, 0x22, 0x11, 0xC0 };

        public byte AddressType { get; } = 1;

        public sbyte Rssi { get; set; } = -52;

        /// <summary>
        /// The largest ATT MTU the peripheral takes.
        /// </summary>
        public ushort Mtu { get; set; } = 185;

        public List<ushort> ServiceUuids16 { get; } = new List<ushort>();

        public List<Guid> ServiceUuids128 { get; } = new List<Guid>();

        /// <summary>
        /// The attributes in handle order.
        /// </summary>
        public List<GattAttribute> Attributes { get; } = new List<GattAttribute>();

        public bool Connected { get; set; }

        /// <summary>
        /// The connection parameters the peripheral asks for once connected: interval min, max, latency, timeout.
        /// </summary>
        public ushort[] PreferredParameters { get; } = { 24, 40, 0, 400 };

        /// <summary>
        /// The keys the peripheral distributed when it last bonded: LTK, EDIV, RAND, and the negotiated auth.
        /// </summary>
        public byte[] Ltk { get; set; }

        public byte[] Ediv { get; set; }

        public byte[] Rand { get; set; }

        public byte Auth { get; set; }

        public static byte[] Uuid16(ushort uuid) => BitConverter.GetBytes(uuid);

        public static byte[] Uuid128(string uuid) => Guid.Parse(uuid).ToByteArray(true).Reverse().ToArray();

        /// <summary>
        /// Adds a primary service with its characteristics; a notifying or indicating one gets a client characteristic configuration.
        /// </summary>
        public void AddService(byte[] uuid, params (byte[] Uuid, int Properties, byte[] Value)[] characteristics)
        {
            var service = Add(Uuid16(0x2800), uuid, null);
            foreach (var characteristic in characteristics)
            {
                ushort valueHandle = (ushort)(Attributes.Count + 2);
                Add(Uuid16(0x2803), new[] { (byte)characteristic.Properties }.Concat(BitConverter.GetBytes(valueHandle)).Concat(characteristic.Uuid).ToArray(), service);
                Add(characteristic.Uuid, characteristic.Value, service).Properties = (byte)characteristic.Properties;
                if ((characteristic.Properties & (Notify | Indicate)) != 0)
                    Add(Uuid16(0x2902), new byte[2], service);
            }
        }

        private GattAttribute Add(byte[] type, byte[] value, GattAttribute service)
        {
            var attribute = new GattAttribute((ushort)(Attributes.Count + 1), type, value, service);
            Attributes.Add(attribute);
            return attribute;
        }

        public GattAttribute Find(ushort handle) => Attributes.FirstOrDefault(attribute => attribute.Handle == handle);

        /// <summary>
        /// The last handle of a service.
        /// </summary>
        public ushort EndHandle(GattAttribute service) => Attributes.Last(attribute => attribute.Service == service).Handle;

        /// <summary>
        /// The client characteristic configuration of a characteristic value, or null.
        /// </summary>
        public GattAttribute Configuration(GattAttribute value)
        {
            var next = Find((ushort)(value.Handle + 1));
            return next != null && next.Type.SequenceEqual(Uuid16(0x2902)) ? next : null;
        }

        /// <summary>
        /// A new connection: client configurations start switched off.
        /// </summary>
        public void Connect()
        {
            Connected = true;
            foreach (var attribute in Attributes.Where(attribute => attribute.Type.SequenceEqual(Uuid16(0x2902))))
                attribute.Value = new byte[2];
        }

        /// <summary>
        /// The advertisement: complete local name and the 128-bit service UUID list.
        /// </summary>
        public byte[] AdvertisingData()
        {
            var data = new List<byte>();
            AddStructure(data, 0x09, Encoding.UTF8.GetBytes(Name));
            AddStructure(data, 0x07, ServiceUuids128.SelectMany(uuid => uuid.ToByteArray(true).Reverse()).ToArray());
            return data.ToArray();
        }

        /// <summary>
        /// The scan response: the TX power level and the 16-bit service UUID list.
        /// </summary>
        public byte[] ScanResponseData()
        {
            var data = new List<byte>();
            AddStructure(data, 0x0A, new byte[] { 0 });
            if (ServiceUuids16.Count > 0)
                AddStructure(data, 0x03, ServiceUuids16.SelectMany(BitConverter.GetBytes).ToArray());
            return data.ToArray();
        }

        private static void AddStructure(List<byte> data, byte type, byte[] value)
        {
            data.Add((byte)(value.Length + 1));
            data.Add(type);
            data.AddRange(value);
        }
    }

    public class GattAttribute
    {
        public GattAttribute(ushort handle, byte[] type, byte[] value, GattAttribute service)
        {
            Handle = handle;
            Type = type;
            Value = value;
            Service = service ?? this;
        }

        public ushort Handle { get; }

        /// <summary>
        /// The attribute type, a UUID LSB first (2 or 16 bytes).
        /// </summary>
        public byte[] Type { get; }

        public byte[] Value { get; set; }

        /// <summary>
        /// The service declaration the attribute belongs to.
        /// </summary>
        public GattAttribute Service { get; }

        /// <summary>
        /// The properties of a characteristic value.
        /// </summary>
        public byte Properties { get; set; }
    }
}
