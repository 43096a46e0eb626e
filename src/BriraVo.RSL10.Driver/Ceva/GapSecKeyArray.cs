/*
 * Wraps a sequence of GapSecKey keys, either supplied directly or read one after another from a
 * buffer until too few bytes remain. Encode joins the 16-byte encodings of all the keys.
 */
using System.Collections.Generic;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapSecKeyArray : IEncodable
    {
        public static readonly int ArrayLength;
        static GapSecKeyArray()
        {
            GapSecKeyArray.ArrayLength = 0;
        }

        public static int Alignment { get {return GapSecKey.Alignment;} }

        public GapSecKey[] ArrayInst { get; private set; }
        public GapSecKeyArray(GapSecKey[] data)
        {
            ArrayInst = data;
        }

        public GapSecKeyArray(byte[] data, ref int offset)
        {
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            List<GapSecKey> arrayInst = new List<GapSecKey>();
            try
            {
                // Keeps reading keys until GapSecKey throws for lack of bytes. That throw comes
                // before offset changes, so offset ends just after the last whole key. For
                // example, 40 bytes read from offset 0 give two keys and leave offset at 32.
                while(true)
                {
                    arrayInst.Add(new GapSecKey(data, ref offset));
                }
            }
            catch
            {
                // If no key could be read, ArrayInst stays null.
                if(arrayInst.Count > 0)
                {
                    ArrayInst = new GapSecKey[arrayInst.Count];
                    for(int i = 0; i < arrayInst.Count; i++)
                    {
                        ArrayInst[i] = arrayInst[i];
                    }
                }
            }
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            foreach(var element in ArrayInst)
            {
                dataBlock.Add(element.Encode());
            }
            return dataBlock;
        }
    }
}
