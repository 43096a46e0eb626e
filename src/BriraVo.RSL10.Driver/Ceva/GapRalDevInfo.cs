/*
 * Holds one device entry made of an address type byte, a BdAddr and two 16-byte GapSecKey keys,
 * and converts it to and from a padded byte layout. The reading constructor moves a shared offset
 * forward, rounding it up to each field's alignment before reading that field. Encode does the
 * same in reverse, adding zero bytes until the block length is a multiple of the next field's
 * alignment. Encode also pads the end to the record's own alignment, so records placed back to
 * back, as GapRalDevInfoArray places them, each start aligned.
 */
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapRalDevInfo : IEncodable
    {
        /// <summary>
        /// The record aligns to its widest member; byte and GapSecKey both give 1, so this works
        /// out to max(1, BdAddr.Alignment).
        /// </summary>
        public static int Alignment { get {return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), BdAddr.Alignment), GapSecKey.Alignment), GapSecKey.Alignment);} }

        public byte AddrType {get; private set;}

        public BdAddr BdAddr {get; private set;}

        public GapSecKey PeerIrk {get; private set;}

        public GapSecKey LocalIrk {get; private set;}

        public GapRalDevInfo(byte addrType, BdAddr bdAddr, GapSecKey peerIrk, GapSecKey localIrk)
        {
            this.AddrType = addrType;
            this.BdAddr = bdAddr;
            this.PeerIrk = peerIrk;
            this.LocalIrk = localIrk;
        }

        public GapRalDevInfo(byte[] data, ref int offset)
        {
            this.AddrType = data[offset++];
            // Rounds offset up to a multiple of BdAddr.Alignment. With alignment 2, offset 1
            // becomes (1+1)/2*2 = 2, which skips the pad byte after AddrType. GapSecKey.Alignment
            // is 1, so the rounding before each key leaves offset unchanged.
            offset = (offset + BdAddr.Alignment - 1) / BdAddr.Alignment * BdAddr.Alignment;
            this.BdAddr = new BdAddr(data, ref offset);
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.PeerIrk = new GapSecKey(data, ref offset);
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.LocalIrk = new GapSecKey(data, ref offset);
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // sizeof(byte) is 1, so this loop never adds a byte; AddrType always goes at the start
            // of the block.
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.AddrType);
            while(dataBlock.Count % BdAddr.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.BdAddr.Encode());
            while(dataBlock.Count % GapSecKey.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.PeerIrk.Encode());
            while(dataBlock.Count % GapSecKey.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.LocalIrk.Encode());
            // Trailing zeros bring the length up to a multiple of GapRalDevInfo.Alignment, so the
            // next record in an array starts aligned.
            while(dataBlock.Count % GapRalDevInfo.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
