using System;
using System.Linq;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// New alert structure - used to exchange new alert values
        /// </summary>
        public class AnpNewAlert : IEncodable
        {
            // Length (number of bytes) of the Text String Information field
            public byte InfoStrLen { get; private set; }

            // Category ID
            public byte CatId { get; private set; }

            // Number of new alert
            public byte NbNewAlert { get; private set; }

            // Text String Information
            public byte StrInfo { get; private set; }

            /// <summary>
            /// AnpNewAlert constructor
            /// </summary>
            /// <param name="infoStrLen">Length of the Text string Information field</param>
            /// <param name="catId">Category ID</param>
            /// <param name="nbNewAlert">Number of new alert</param>
            /// <param name="strInfo">Text String Information</param>
            public AnpNewAlert(byte infoStrLen, byte catId, byte nbNewAlert, byte strInfo)
            {
                InfoStrLen = infoStrLen;
                CatId = catId;
                NbNewAlert = nbNewAlert;
                StrInfo = strInfo;
            }

            /// <summary>
            /// Parse new alert
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer</param>
            public AnpNewAlert(byte[] data, ref int offset)
            {
                // uint8_t infoStrLen;
                InfoStrLen = Utility.ReadUInt8(data, offset);
                // Four single bytes in declaration order, so a successful parse advances offset by
                // exactly 4. A throw partway through leaves offset advanced by the bytes already
                // read.
                offset++;

                // uint8_t catId;
                CatId = Utility.ReadUInt8(data, offset);
                offset++;

                // uint8_t nbNewAlert;
                NbNewAlert = Utility.ReadUInt8(data, offset);
                offset++;

                // uint8_t strInfo;
                StrInfo = Utility.ReadUInt8(data, offset);
                offset++;
            }

            #region encode

            public DataBlock Encode()
            {
                // This writes the same four-byte order the parser reads: length, category, count,
                // then the text byte. Alignment is 1, so no zero byte is inserted anywhere.
                var dataType = new DataBlock();

                // uint8_t infoStrLen;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(InfoStrLen);

                // uint8_t catId;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CatId);

                // uint8_t nbNewAlert;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(NbNewAlert);

                // uint8_t strInfo;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(StrInfo);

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
                // This is the maximum of four one-byte members, so 1. The value-tag unions that
                // hold this structure use sizeof(byte) for it directly, so a wider field here must
                // be reflected in their Alignment as well.
                get { return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(byte)), sizeof(byte)); }
            }

            #endregion
        }
    }
}
