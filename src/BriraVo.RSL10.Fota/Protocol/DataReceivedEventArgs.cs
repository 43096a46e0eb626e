/*
 * Event arguments carrying the byte block that one protocol layer passes up.
 */
using System;

namespace BriraVo.RSL10.Fota.Protocol
{
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] Data { get; }

        public DataReceivedEventArgs(byte[] data)
        {
            Data = data;
        }
    }
}
