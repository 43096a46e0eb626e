/*
 * Brings up communication with the dongle through a chain of request and reply frames, collecting
 * its version details and local Bluetooth address. Start clears earlier results and sends a GAPM
 * reset. The reset's completion triggers a version request to the app task, and the version reply
 * is logged and stored before it triggers a request for the device address. The address indication
 * fills LocalAddress, and the completion for the address request ends the task with Success. Each
 * request is sent only from the handler of the reply before it, so the device's answers fix the
 * order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Utility;
using Arendi.BleLibrary.Remote;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.App;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Task to initialize the communication
  /// </summary>
  internal class TaskInitialize : TaskBase
  {
    private Central Central { get; set; }
    /// <summary>
    /// This is null until the address indication arrives; if the completion for the address request
    /// comes first, the task ends with this still null.
    /// </summary>
    public BluetoothAddress LocalAddress { get; set; }
    /// <summary>
    /// Holds seven version entries plus "Local Address"; its "App Version" and "RWIP Firmware
    /// Version" keys match the strings TaskTxPwr looks up in Central.SystemInformation.
    /// </summary>
    public IDictionary<string, string> InfoDictionary { get; private set; }

    #region LifeCycle

    /// <summary>
    /// Task to initialize the communication
    /// </summary>
    internal TaskInitialize(Central central) : base(1000)
    {
      this.Central = central;
      this.InfoDictionary = new Dictionary<string, string>();
    }
    #endregion

    /// <summary>
    /// Track protocol states
    /// </summary>
    private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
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
              case GapmOperationFlags.GAPM_RESET:
                {
                  // The reset is done, so the version query goes next; it is sent from the app
                  // task to the app task rather than to GAPM.
                  this.Central.Dongle.TransmitFrame(new Frame(MessageId.APP_VERSION_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_APP), new AppVersionCmd()));
                }
                break;
              case GapmOperationFlags.GAPM_GET_DEV_BDADDR:
                {
                  this.Completed(BleResult.Success);
                }
                break;
              default:
                break;
            }
          }
          break;
        case MessageId.APP_VERSION_RESP:
          {
            var appVersionResp = args.Frame.ParameterObject as AppVersionResp;
            if (appVersionResp == null)
            {
              throw new Exception($"Unexpected object type for message {args.Frame.Id}");
            }
            Log.InfoFormat("App ID: {0}", appVersionResp.AppId);
            Log.InfoFormat("App Version: {0}", appVersionResp.AppVersion);
            Log.InfoFormat("RWIP Firmware Version: {0}", appVersionResp.RwipFirmwareVersion);
            Log.InfoFormat("RWIP Hardware Version: {0}", appVersionResp.RwipHardwareVersion);
            Log.InfoFormat("System Library Version: {0}", appVersionResp.SystemLibraryVersion);
            Log.InfoFormat("Chip ID: {0}", appVersionResp.RSL10ChipId);
            Log.InfoFormat("ROM Version: {0}", appVersionResp.RSL10RomVersion);
            // Dictionary.Add throws ArgumentException on a key that already exists, so a second
            // version reply in the same run would throw here.
            this.InfoDictionary.Add("App ID", appVersionResp.AppId);
            this.InfoDictionary.Add("App Version", appVersionResp.AppVersion);
            this.InfoDictionary.Add("RWIP Firmware Version", appVersionResp.RwipFirmwareVersion);
            this.InfoDictionary.Add("RWIP Hardware Version", appVersionResp.RwipHardwareVersion);
            this.InfoDictionary.Add("System Library Version", appVersionResp.SystemLibraryVersion);
            this.InfoDictionary.Add("Chip ID", appVersionResp.RSL10ChipId);
            this.InfoDictionary.Add("ROM Version", appVersionResp.RSL10RomVersion);
            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_GET_DEV_INFO_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmGetDevInfoCmd(GapmOperationFlags.GAPM_GET_DEV_BDADDR)));
          }
          break;
        case MessageId.GAPM_DEV_BDADDR_IND:
          {
            var gapmDevBdaddrInd = args.Frame.ParameterObject as GapmDevBdaddrInd;
            if (gapmDevBdaddrInd == null)
            {
              throw new Exception($"Unexpected object type for message {args.Frame.Id}");
            }
            // The received address bytes are reversed into a new array, so 01 02 03 04 05 06
            // becomes 06 05 04 03 02 01. Any non-zero address type is passed as true.
            LocalAddress = new BluetoothAddress(gapmDevBdaddrInd.Addr.Addr.ArrayInst.Reverse().ToArray(), gapmDevBdaddrInd.Addr.AddrType != 0);
            Log.InfoFormat("Local Address: {0}", LocalAddress.ToExtendedString());
            this.InfoDictionary.Add("Local Address", LocalAddress.ToExtendedString());
          }
          break;
      }
    }

    protected override void Start()
    {
      // Clearing and resetting here lets the same instance run again without stale values or
      // duplicate-key errors from InfoDictionary.Add.
      this.InfoDictionary.Clear();
      this.LocalAddress = null;
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      // The reset payload is a single raw byte holding the reset operation code, not a parameter
      // object.
      this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_RESET_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new byte[] { (byte)GapmOperationFlags.GAPM_RESET }));
    }


    protected override void Cleanup()
    {
      this.Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;

      base.Cleanup();
    }

    public override string ToString()
    {
      return String.Format("Initialize communication");
    }
  }

}
