/*
 * Contract shared by the stacked protocol layers: send a block, size limit, reset, and an event
 * for received blocks.
 */
using System;

namespace BriraVo.RSL10.Fota.Protocol
{
    internal interface IDataExchange : IDisposable
    {
        event EventHandler<DataReceivedEventArgs> DataReceived;

        int MaxDataLength { get; }

        void InitializeDataExchange();

        void Transmit(byte[] data);
    }
}
