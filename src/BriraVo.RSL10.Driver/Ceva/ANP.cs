using BriraVo.RSL10.Driver.Ceva;
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// Category ID bit mask structure - used to exchange the supported category ID for a new/unread alert
        /// </summary>
        public class AnpCatIdBitMask : IEncodable
        {
            // Description of Category ID 0 to 7 (one bit per category)
            public byte CatIdMask0 { get; private set; }

            // Description of Category ID 8 to 10 (one bit per category)
            public byte CatIdMask1 { get; private set; }

            /// <summary>
            /// AnpCatIdBitMask constructor
            /// </summary>
            /// <param name="catIdMask0">Category ID mask 0</param>
            /// <param name="catIdMask1">Category ID mask 1</param>
            public AnpCatIdBitMask(byte catIdMask0, byte catIdMask1)
            {
                // Both masks are stored exactly as given; no bit is checked, cleared or limited to
                // a category range here.
                CatIdMask0 = catIdMask0;
                CatIdMask1 = catIdMask1;
            }

            /// <summary>
            /// Parse category ID bit mask
            /// </summary>
            /// <param name="data">Data to read from</param>
            public AnpCatIdBitMask(byte[] data, ref int offset)
            {
                // uint8_t catIdMask0;
                CatIdMask0 = Utility.ReadUInt8(data, offset);
                // Offset moves only after each read returns, so if the second read throws the
                // caller's offset is already one past the start. The union parsers avoid this by
                // handing in a copy.
                offset++;

                // uint8_t catIdMask1;
                CatIdMask1 = Utility.ReadUInt8(data, offset);
                offset++;
            }

            #region encode/decode

            public DataBlock Encode()
            {
                // The wire layout is two bytes, mask 0 then mask 1. Every member and the structure
                // align to 1, so none of the padding loops ever adds a byte.
                var dataType = new DataBlock();

                // uint8_t catIdMask0;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CatIdMask0);

                // uint8_t catIdMask1;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CatIdMask1);

                // Pad upper bits if less than variable size
                while (dataType.Count % Alignment != 0)
                    dataType.Add((byte)0);

                return dataType;
            }

            /// <summary>
            /// Alignment
            /// </summary>
            public static int Alignment
            {
                // This is the largest member size, which is 1 because every field is a byte.
                // Enclosing structures round their offsets to this value, so it must change if a
                // wider field is added.
                get { return Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(byte)); }
            }

            #endregion
        }

        /// <summary>
        /// Control point structure - used to exchange supported command and category ID
        /// </summary>
        public class AnpCtnlPt : IEncodable
        {
            // Command ID
            public byte CmdId { get; private set; }

            // Category ID
            public byte CatId { get; private set; }

            /// <summary>
            /// AnpCtnlPt constructor
            /// </summary>
            /// <param name="cmdId">Command ID</param>
            /// <param name="catId">Category ID</param>
            public AnpCtnlPt(byte cmdId, byte catId)
            {
                CmdId = cmdId;
                CatId = catId;
            }

            /// <summary>
            /// Parse control point
            /// </summary>
            /// <param name="data">Data to read from</param>
            public AnpCtnlPt(byte[] data, ref int offset)
            {
                // uint8_t cmdId;
                CmdId = Utility.ReadUInt8(data, offset);
                // A successful parse always consumes exactly two bytes: command ID first, then
                // category ID.
                offset++;

                // uint8_t catId;
                CatId = Utility.ReadUInt8(data, offset);
                offset++;
            }

            #region encode/decode

            public DataBlock Encode()
            {
                // Command ID then category ID, two bytes in total. The alignment loops add nothing
                // while every field is one byte wide.
                var dataType = new DataBlock();

                // uint8_t cmdId;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CmdId);

                // uint8_t catId;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CatId);

                // Pad upper bits if less than variable size
                while (dataType.Count % Alignment != 0)
                    dataType.Add((byte)0);

                return dataType;
            }

            /// <summary>
            /// Alignment
            /// </summary>
            public static int Alignment
            {
                get { return Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(byte)); }
            }

            #endregion
        }
    }
}
