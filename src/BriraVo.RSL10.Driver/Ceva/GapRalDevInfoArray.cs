/*
 * Wraps a sequence of GapRalDevInfo records, either supplied directly or read from a buffer until
 * a record can no longer be read. Encode joins each record's own encoding in order and relies on
 * each record's trailing padding to keep the next one aligned.
 */
using System.Collections.Generic;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapRalDevInfoArray : IEncodable
    {
        public static readonly int ArrayLength;
        static GapRalDevInfoArray()
        {
            GapRalDevInfoArray.ArrayLength = 0;
        }

        public static int Alignment { get {return GapRalDevInfo.Alignment;} }

        public GapRalDevInfo[] ArrayInst { get; private set; }
        public GapRalDevInfoArray(GapRalDevInfo[] data)
        {
            ArrayInst = data;
        }

        public GapRalDevInfoArray(byte[] data, ref int offset)
        {
            // The first record starts at the next multiple of GapRalDevInfo.Alignment.
            offset = (offset + GapRalDevInfo.Alignment - 1) / GapRalDevInfo.Alignment * GapRalDevInfo.Alignment;
            List<GapRalDevInfo> arrayInst = new List<GapRalDevInfo>();
            try
            {
                // The loop has no bound of its own. It ends only when building a record throws,
                // and the catch below swallows that exception.
                while(true)
                {
                    arrayInst.Add(new GapRalDevInfo(data, ref offset));
                }
            }
            catch
            {
                // If no record was read, ArrayInst stays null; otherwise the records are copied
                // into an array in the order they were read.
                if(arrayInst.Count > 0)
                {
                    ArrayInst = new GapRalDevInfo[arrayInst.Count];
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
