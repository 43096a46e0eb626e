/*
 * Checks the link to the dongle by sending the given bytes as a ping to the app task and comparing
 * the echoed reply with them. Start attaches the handler and sends the ping, the handler ends the
 * task on the ping response, and Cleanup detaches the handler.
 */
using System;
using System.Linq;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Ping Task
  /// </summary>
  internal class TaskPing : TaskBase
  {
    private Central Central { get; set; }
    public byte[] Payload { get; }

    #region LifeCycle

    /// <summary>
    /// Ping Task
    /// </summary>
    internal TaskPing(Central central, byte[] payload) : base(1000)
    {
      this.Central = central;
      this.Payload = payload;
    }
    #endregion

    /// <summary>
    /// Track protocol states
    /// </summary>
    private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
    {
      switch (args.Frame.Id)
      {
        case MessageId.APP_PING_RESP:
          {
            // SequenceEqual needs the same length and the same bytes in order: sending 1 2 3 and
            // getting 1 2 3 back succeeds, while getting 1 2 fails.
            if (this.Payload.SequenceEqual(args.Frame.ParameterData))
            {
              this.Completed(BleResult.Success);
            }
            else
            {
              Log.Fatal("Ping response content mismatch!");
              this.Completed(BleResult.Failed);
            }
          }
          break;
      }
    }

    protected override void Start()
    {
      // The handler is attached before the ping goes out, so an immediate reply is caught.
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      this.Central.Dongle.TransmitFrame(new Frame(MessageId.APP_PING_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_APP), this.Payload));
    }

    protected override void Cleanup()
    {
      this.Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;

      base.Cleanup();
    }

    public override string ToString()
    {
      return String.Format("Ping");
    }
  }


}
