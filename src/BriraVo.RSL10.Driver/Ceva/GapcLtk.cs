/*
 * Bundles a GapSecKey, a 16-bit Ediv, a RandNb and a KeySize byte. The parsing constructor and
 * Encode walk the four fields in the same order and pad each to its alignment, so a layout change
 * must be made in both. Encode also pads the whole result to Alignment. GapcEncryptCmd embeds this
 * layout after its operation byte.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcLtk: IEncodable
    {
        public GapSecKey Ltk {
            get;
            private set;
        }

        public ushort Ediv {
            get;
            private set;
        }

        public RandNb Randnb {
            get;
            private set;
        }

        public byte KeySize {
            get;
            private set;
        }

        public GapcLtk(GapSecKey ltk, ushort ediv, RandNb randnb, byte keySize)
        {

            this.Ltk = ltk;
            this.Ediv = ediv;
            this.Randnb = randnb;
            this.KeySize = keySize;
        }


        public GapcLtk(byte[] data, ref int offset)
        {

            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Ltk = new GapSecKey(data, ref offset);
            // Aligns to 2 for Ediv. Whether a padding byte is skipped depends on how far the
            // GapSecKey parse moved offset.
            offset = (offset + 1) / 2 * 2;
            this.Ediv = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + RandNb.Alignment - 1) / RandNb.Alignment * RandNb.Alignment;
            this.Randnb = new RandNb(data, ref offset);
            // KeySize has alignment 1, so it is read directly after the RandNb.
            this.KeySize = Utility.ReadUInt8(data, offset++);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            while (output.Count % GapSecKey.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Ltk.Encode());
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Ediv);
            while (output.Count % BriraVo.RSL10.Driver.Ceva.RandNb.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Randnb.Encode());
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.KeySize);
            // Pads the end to Alignment, which is at least 2. For example, if Alignment were 2, a
            // 21-byte result would gain one zero byte and become 22.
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

                // Takes the largest of the field alignments 1, GapSecKey.Alignment, 2,
                // RandNb.Alignment and 1, so the result is never below 2.
                return Math.Max(Math.Max(Math.Max(Math.Max(1, GapSecKey.Alignment), 2), RandNb.Alignment), 1);
            }
        }
    }
}
