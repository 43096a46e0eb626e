/*
 * Sets the dongle's transmit power through an app-task command whose format depends on the
 * dongle's reported versions. Start reads "App Version" and "RWIP Firmware Version" from
 * Central.SystemInformation. For one exact version pair it splits the requested dBm into a power
 * level and an attenuation; otherwise it sends the value as a single byte. The handler ends the
 * task from the status in the TX power response, and Cleanup detaches the handler.
 */
using System;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Device;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.App;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Task to set the TX power
  /// </summary>
  internal class TaskTxPwr : TaskBase
  {
    private Central Central { get; set; }

    /// <summary>
    /// This is the requested power in dBm. For the matching version pair, only 6, 3, 0, -3, -6, -9,
    /// -12, -15 and -18 are accepted.
    /// </summary>
    public int TxPower { get; }

    /// <summary>
    /// Task to set the TX power
    /// </summary>
    internal TaskTxPwr(Central central, int txPower) : base(1000)
    {
      this.Central = central;
      this.TxPower = txPower;
    }

    /// <summary>
    /// Track protocol states
    /// </summary>
    private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
    {
      switch (args.Frame.Id)
      {
        case MessageId.APP_TX_PWR_RESP:
          {
            var txPwrResp = args.Frame.ParameterObject as AppTxPwrResp;
            if (txPwrResp == null)
            {
              throw new Exception($"Unexpected object type for message {args.Frame.Id}");
            }
            // Only a status of exactly 1 counts as success; any other value, including 0, is
            // logged as fatal and ends the task with Failed.
            if (txPwrResp.Status == 1)
            {
              this.Completed(BleResult.Success);
            }
            else
            {
              Log.Fatal("Set Tx Power failed!");
              this.Completed(BleResult.Failed);
            }
          }
          break;
      }
    }

    protected override void Start()
    {
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      if (this.Central.SystemInformation.TryGetValue("App Version", out string appVersion) &&
          this.Central.SystemInformation.TryGetValue("RWIP Firmware Version", out string firmwareVersion) &&
          appVersion.Equals("1.1.0") && firmwareVersion.Equals("8.4.11.0"))
      {
        AppTxPwrCmd.TxPowerLevel pwrLeve;
        AppTxPwrCmd.TxPowerAtten attLevel;
        // Values of 0 and above pick the power level directly with no attenuation. Negative values
        // keep Level0dBm and attenuate by their magnitude, so -9 becomes Level0dBm with Atten9dBm.
        switch (this.TxPower)
        {
          case 6:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level6dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten0dBm;
            break;
          case 3:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level3dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten0dBm;
            break;
          case 0:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten0dBm;
            break;
          case -3:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten3dBm;
            break;
          case -6:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten6dBm;
            break;
          case -9:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten9dBm;
            break;
          case -12:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten12dBm;
            break;
          case -15:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten15dBm;
            break;
          case -18:
            pwrLeve = AppTxPwrCmd.TxPowerLevel.Level0dBm;
            attLevel = AppTxPwrCmd.TxPowerAtten.Atten18dBm;
            break;
          default:
            // An unsupported value throws out of Start before any frame is sent.
            throw new ArgumentOutOfRangeException(nameof(TxPower), "Invalid TX power. Acceptable values are: 6, 3, 0, -3, -6, -9, -12, -15, -18.");
        }
        this.Central.Dongle.TransmitFrame(new Frame(MessageId.APP_TX_PWR_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_APP), new AppTxPwrCmd(pwrLeve, attLevel)));
      }
      else
      {
        // The int is cast to a byte, which wraps in the default unchecked context: -6 is sent as
        // 250, and 300 as 44.
        this.Central.Dongle.TransmitFrame(new Frame(MessageId.APP_TX_PWR_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_APP), new AppTxPwrCmdV2((byte)this.TxPower)));
      }
    }

    protected override void Cleanup()
    {
      this.Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
      base.Cleanup();
    }

    public override string ToString()
    {
      return String.Format("Set TX power");
    }
  }
}
