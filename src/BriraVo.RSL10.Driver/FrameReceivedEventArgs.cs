/*
 * Carries one received frame from the dongle's receive thread to FrameReceived subscribers.
 */
using System;

namespace BriraVo.RSL10.Driver
{
    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(Frame frame)
        {
            Frame = frame;
        }

        public Frame Frame { get; private set; }
    }
}
