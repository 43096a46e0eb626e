/*
 * Lays out seven fields in a fixed order: Mode and AdvFilterPolicy bytes, AdvDataLen then AdvData,
 * ScanRspDataLen then ScanRspData, and PeerAddr. The parsing constructor and Encode follow the
 * same order and padding rules, so a change to one must be made to the other. Each nested array or
 * address starts at its own alignment, and Encode pads the total to Alignment.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmAdvHost: IEncodable
    {
        public GapAdvMode Mode {
            get;
            private set;
        }

        public AdvFilterPolicy AdvFilterPolicy {
            get;
            private set;
        }

        public byte AdvDataLen {
            get;
            private set;
        }

        public AdvDataArray AdvData {
            get;
            private set;
        }

        public byte ScanRspDataLen {
            get;
            private set;
        }

        public ScanRspDataArray ScanRspData {
            get;
            private set;
        }

        public GapBdaddr PeerAddr {
            get;
            private set;
        }

        public GapmAdvHost(GapAdvMode mode, AdvFilterPolicy advFilterPolicy, byte advDataLen, AdvDataArray advData, byte scanRspDataLen, ScanRspDataArray scanRspData, GapBdaddr peerAddr)
        {

            this.Mode = mode;
            this.AdvFilterPolicy = advFilterPolicy;
            // The two length bytes are stored as given and are not checked against the arrays they
            // precede.
            this.AdvDataLen = advDataLen;
            this.AdvData = advData;
            this.ScanRspDataLen = scanRspDataLen;
            this.ScanRspData = scanRspData;
            this.PeerAddr = peerAddr;
        }


        public GapmAdvHost(byte[] data, ref int offset)
        {

            this.Mode = (BriraVo.RSL10.Driver.Ceva.GapAdvMode)Utility.ReadUInt8(data, offset++);
            this.AdvFilterPolicy = (BriraVo.RSL10.Driver.Ceva.AdvFilterPolicy)Utility.ReadUInt8(data, offset++);
            // AdvDataLen is read but not passed on, so it does not limit the AdvDataArray parse;
            // that constructor decides how many bytes it consumes.
            this.AdvDataLen = Utility.ReadUInt8(data, offset++);
            offset = (offset + AdvDataArray.Alignment - 1) / AdvDataArray.Alignment * AdvDataArray.Alignment;
            this.AdvData = new AdvDataArray(data, ref offset);
            // ScanRspDataLen is read from wherever the AdvDataArray parse left offset. Every later
            // field therefore decodes correctly only if that parse consumed the right number of
            // bytes.
            this.ScanRspDataLen = Utility.ReadUInt8(data, offset++);
            offset = (offset + ScanRspDataArray.Alignment - 1) / ScanRspDataArray.Alignment * ScanRspDataArray.Alignment;
            this.ScanRspData = new ScanRspDataArray(data, ref offset);
            offset = (offset + GapBdaddr.Alignment - 1) / GapBdaddr.Alignment * GapBdaddr.Alignment;
            this.PeerAddr = new GapBdaddr(data, ref offset);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Mode);
            output.Add((byte)this.AdvFilterPolicy);
            // Alignment 1: this loop never adds a byte.
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.AdvDataLen);
            while (output.Count % AdvDataArray.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.AdvData.Encode());
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.ScanRspDataLen);
            while (output.Count % ScanRspDataArray.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.ScanRspData.Encode());
            while (output.Count % GapBdaddr.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.PeerAddr.Encode());
            // Pads the end to Alignment, the largest of 1 and the three nested alignments.
            while (output.Count % Alignment != 0)
            {

                output.Add((byte)0);
            }
            return output;
        }


        public static int Alignment
        {

            get
            {

                // The literal 1 entries stand for the one-byte fields, which never raise the
                // maximum.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), AdvDataArray.Alignment), 1), ScanRspDataArray.Alignment), GapBdaddr.Alignment);
            }
        }
    }
}
