/*
 * Wraps a sequence of GattcReadMultiple pairs, either supplied directly or read from a buffer up
 * to its end. Encode joins the 4-byte encoding of each pair in order.
 */
using System.Collections.Generic;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadMultipleArray : IEncodable
    {
        public static readonly int ArrayLength;
        static GattcReadMultipleArray()
        {
            GattcReadMultipleArray.ArrayLength = 0;
        }

        public static int Alignment { get {return GattcReadMultiple.Alignment;} }

        public GattcReadMultiple[] ArrayInst { get; private set; }
        public GattcReadMultipleArray(GattcReadMultiple[] data)
        {
            ArrayInst = data;
        }

        public GattcReadMultipleArray(byte[] data, ref int offset)
        {
            offset = (offset + GattcReadMultiple.Alignment - 1) / GattcReadMultiple.Alignment * GattcReadMultiple.Alignment;
            List<GattcReadMultiple> arrayInst = new List<GattcReadMultiple>();
            try
            {
                // Reads elements until offset reaches the end of data, so everything from the
                // aligned start to the end of the buffer is treated as pairs.
                while(offset < data.Length)
                {
                    arrayInst.Add(new GattcReadMultiple(data, ref offset));
                }
            }
            finally
            {
                // This is a finally block, not a catch: it keeps whatever was read, but any
                // exception from an element still reaches the caller. If offset was already at or
                // past data.Length, ArrayInst stays null.
                if(arrayInst.Count > 0)
                {
                    ArrayInst = new GattcReadMultiple[arrayInst.Count];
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
