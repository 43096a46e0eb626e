/*
 * Carries seven one-byte settings: Iocap, Oob, Auth, KeySize, IkeyDist, RkeyDist and SecReq. The
 * parsing constructor reads them from consecutive bytes, casts every one except KeySize to its
 * enum, and advances offset by 7. Encode writes the same seven bytes in the same order. Every
 * alignment here is 1, so neither path inserts padding.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcPairing: IEncodable
    {
        public GapIoCap Iocap {
            get;
            private set;
        }

        public GapOob Oob {
            get;
            private set;
        }

        public GapAuth Auth {
            get;
            private set;
        }

        public byte KeySize {
            get;
            private set;
        }

        public GapKdist IkeyDist {
            get;
            private set;
        }

        public GapKdist RkeyDist {
            get;
            private set;
        }

        public GapSecReq SecReq {
            get;
            private set;
        }

        public GapcPairing(GapIoCap iocap, GapOob oob, GapAuth auth, byte keySize, GapKdist ikeyDist, GapKdist rkeyDist, GapSecReq secReq)
        {

            this.Iocap = iocap;
            this.Oob = oob;
            this.Auth = auth;
            this.KeySize = keySize;
            this.IkeyDist = ikeyDist;
            this.RkeyDist = rkeyDist;
            this.SecReq = secReq;
        }


        public GapcPairing(byte[] data, ref int offset)
        {

            // The field order here must match Encode. Swapping two lines would send the decoded
            // values into the wrong properties.
            this.Iocap = (BriraVo.RSL10.Driver.Ceva.GapIoCap)Utility.ReadUInt8(data, offset++);
            this.Oob = (BriraVo.RSL10.Driver.Ceva.GapOob)Utility.ReadUInt8(data, offset++);
            this.Auth = (BriraVo.RSL10.Driver.Ceva.GapAuth)Utility.ReadUInt8(data, offset++);
            this.KeySize = Utility.ReadUInt8(data, offset++);
            this.IkeyDist = (BriraVo.RSL10.Driver.Ceva.GapKdist)Utility.ReadUInt8(data, offset++);
            this.RkeyDist = (BriraVo.RSL10.Driver.Ceva.GapKdist)Utility.ReadUInt8(data, offset++);
            this.SecReq = (BriraVo.RSL10.Driver.Ceva.GapSecReq)Utility.ReadUInt8(data, offset++);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            // Each enum is cast to byte, so only the low byte of its value is written.
            output.Add((byte)this.Iocap);
            output.Add((byte)this.Oob);
            output.Add((byte)this.Auth);
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.KeySize);
            output.Add((byte)this.IkeyDist);
            output.Add((byte)this.RkeyDist);
            output.Add((byte)this.SecReq);
            // Alignment is 1, so this loop never adds a byte and the output is exactly 7 bytes.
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

                // Math.Max(1, 1) is 1.
                return Math.Max(1, 1);
            }
        }
    }
}
