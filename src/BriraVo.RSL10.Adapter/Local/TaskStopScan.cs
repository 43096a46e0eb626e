/*
 * Stops scanning by sending a GAPM cancel command and ends with Success once GAPM reports
 * completion of either the cancel or the active-scan operation. Start attaches the handler and
 * sends the command, and Cleanup detaches the handler. IsParallelExecutionProhibited checks
 * against the same seven task types as TaskStartScan.
 */
using System;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Task to stop scanning for devices
  /// </summary>
  internal class TaskStopScan : TaskBase
  {
    private Central Central { get; set; }


    /// <summary>
    /// Task to stop scanning for devices
    /// </summary>
    internal TaskStopScan(Central central) : base(1000)
    {
      this.Central = central;
    }

    protected override void Start()
    {
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      // The handler is attached before sending, so a completion that arrives right away is seen.
      this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_CANCEL_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmCancelCmd(GapmOperationFlags.GAPM_CANCEL)));
    }

    public override bool IsParallelExecutionProhibited(ITask task)
    {
      // Types are compared exactly, so a subclass of a listed task gives false; this task and
      // TaskStartScan are both in the list.
      if (task.GetType() == typeof(TaskInitialize) ||
          task.GetType() == typeof(TaskConfigure) ||
          task.GetType() == typeof(TaskTxPwr) ||
          task.GetType() == typeof(Remote.TaskConnect) ||
          task.GetType() == typeof(Remote.TaskDisconnect) ||
          task.GetType() == typeof(TaskStartScan) ||
          task.GetType() == typeof(TaskStopScan))
      {
        return true;
      }
      return false;
    }

    private void ProtocolHandlerOnFrameReceived(object o, FrameReceivedEventArgs args)
    {
      switch (args.Frame.Id)
      {
        case MessageId.GAPM_CMP_EVT:
          {
            var gapmCmpEvt = args.Frame.ParameterObject as GapmCmpEvt;
            if (gapmCmpEvt == null)
            {
              throw new Exception($"Unexpected object type for message {args.Frame.Id}");
            }
            switch (gapmCmpEvt.Operation)
            {
              // A completion for the cancel and a completion for the active scan both end the task
              // with Success; the event status is not consulted for either.
              case GapmOperationFlags.GAPM_CANCEL:
                {
                  this.Completed(BleResult.Success);
                }
                break;
              case GapmOperationFlags.GAPM_SCAN_ACTIVE:
                {
                  this.Completed(BleResult.Success);
                }
                break;
            }
          }
          break;
      }
    }

    protected override void Cleanup()
    {
      this.Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
      base.Cleanup();
    }

    public override string ToString()
    {
      return String.Format("Stop scan for devices");
    }
  }
}
