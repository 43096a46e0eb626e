// Stand-in for the RSL10 dongle: the one remote peripheral that the simulated radio reaches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rsl10Dongle
{
    public class SimulatedPeripheral
    {
        public const string CustomServiceUuid = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";

        public string Name { get; set; } = "Sensor";

        /// <summary>
        /// The random static address, LSB first as on the air.
        /// </summary>
        public byte[] Address { get; } = { 0x55, 0x44, 0x33, 0x22, 0x11, 0xC0 };

        public byte AddressType { get; } = 1;

        public sbyte Rssi { get; set; } = -52;

        public List<ushort> ServiceUuids16 { get; } = new List<ushort> { 0x180F };

        public List<Guid> ServiceUuids128 { get; } = new List<Guid> { Guid.Parse(CustomServiceUuid) };

        /// <summary>
        /// The advertisement: complete local name and the service UUID lists.
        /// </summary>
        public byte[] AdvertisingData()
        {
            var data = new List<byte>();
            AddStructure(data, 0x09, Encoding.UTF8.GetBytes(Name));
            AddStructure(data, 0x03, ServiceUuids16.SelectMany(BitConverter.GetBytes).ToArray());
            AddStructure(data, 0x07, ServiceUuids128.SelectMany(uuid => uuid.ToByteArray(true).Reverse()).ToArray());
            return data.ToArray();
        }

        /// <summary>
        /// The scan response: the TX power level.
        /// </summary>
        public byte[] ScanResponseData()
        {
            var data = new List<byte>();
            AddStructure(data, 0x0A, new byte[] { 0 });
            return data.ToArray();
        }

        private static void AddStructure(List<byte> data, byte type, byte[] value)
        {
            data.Add((byte)(value.Length + 1));
            data.Add(type);
            data.AddRange(value);
        }
    }
}
