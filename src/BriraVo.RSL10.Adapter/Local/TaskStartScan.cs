/*
 * Starts an active scan on the dongle and finishes when GAPM reports completion of the scan
 * operation, turning the reported status into a BleResult. Start sends the scan command with
 * interval, window and duplicate filtering taken from BleConfiguration.
 * IsParallelExecutionProhibited lists the task types this one must not run beside.
 */
using System;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Task to start scanning for devices
  /// </summary>
  internal class TaskStartScan : TaskBase
  {
    private Central Central { get; set; }

    /// <summary>
    /// Task to start scanning for devices
    /// </summary>
    internal TaskStartScan(Central central) : base(1000)
    {
      this.Central = central;
    }

    protected override void Start()
    {
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      // The scan is active, uses the static own address and general discovery mode, and accepts
      // advertisements from all devices; FilterScanDuplicates decides whether duplicate filtering
      // is turned on.
      this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_START_SCAN_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmStartScanCmd(
        new GapmAirOperation(GapmOperationFlags.GAPM_SCAN_ACTIVE, GapmOwnAddrSrc.GAPM_STATIC_ADDR, 0),
        BleConfiguration.SearchScanInterval,
        BleConfiguration.SearchScanWindow,
        GapScanMode.GAP_GEN_DISCOVERY,
        ScanFilterPolicy.SCAN_ALLOW_ADV_ALL,
        BleConfiguration.FilterScanDuplicates ? ScanDupFilterPolicy.SCAN_FILT_DUPLIC_EN : ScanDupFilterPolicy.SCAN_FILT_DUPLIC_DIS)
      ));
    }

    public override bool IsParallelExecutionProhibited(ITask task)
    {
      // Types are compared exactly, so a subclass of a listed task does not match. The list
      // includes this task and TaskStopScan, so it returns true for another start or stop scan. It
      // also returns true for initialization, configuration, TX power, connect and disconnect
      // tasks.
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
              case GapmOperationFlags.GAPM_SCAN_ACTIVE:
                {
                  // TaskStopScan always reports Success, but here the result comes from the
                  // event's status through Central.HostStackResultToBleResult.
                  this.Completed(Central.HostStackResultToBleResult(gapmCmpEvt.Status));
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
      return String.Format("Start scan for devices");
    }
  }
}
