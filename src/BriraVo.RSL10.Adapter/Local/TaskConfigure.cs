/*
 * Configures the dongle for the central role. Start subscribes to the dongle's incoming frames and
 * then sends one device-configuration command carrying a freshly generated 16-byte random key. The
 * frame handler waits for the completion event of that operation and finishes the task with the
 * translated status. Cleanup removes the handler.
 */
using System;
using System.Security.Cryptography;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Utility;
using Arendi.BleLibrary.Remote;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.App;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
  /// <summary>
  /// Task to configure the dongle
  /// </summary>
  internal class TaskConfigure : TaskBase
  {
    private Central Central { get; set; }

    /// <summary>
    /// Task to configure the dongle
    /// </summary>
    internal TaskConfigure(Central central) : base(6000)
    {
      this.Central = central;
    }

    /// <summary>
    /// Other message ids and completions for other operations are ignored, so the task stays
    /// pending until its own configuration reports back. A completion frame whose parameters are
    /// not a GapmCmpEvt throws.
    /// </summary>
    private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
    {
      switch (args.Frame.Id)
      {
        case MessageId.GAPM_CMP_EVT:
          var gapmCmpEvt = args.Frame.ParameterObject as GapmCmpEvt;
          if (gapmCmpEvt == null)
          {
            throw new Exception($"Unexpected object type for message {args.Frame.Id}");
          }
          switch (gapmCmpEvt.Operation)
          {
            case GapmOperationFlags.GAPM_SET_DEV_CONFIG:
              {
                this.Completed(Central.HostStackResultToBleResult(gapmCmpEvt.Status));
                break;
              }
          }
          break;
      }
    }

    protected override void Start()
    {
      // Subscribing before transmitting ensures that a fast reply is not missed.
      this.Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
      // New random bytes are drawn on each Start.
      byte[] sKeyTmpValue = new byte[16];
      using (RandomNumberGenerator random = RandomNumberGenerator.Create())
      {
        random.GetBytes(sKeyTmpValue);
      }
      // With BleConfiguration.SupportLesc set, both legacy and secure-connection pairing are
      // offered; otherwise only legacy pairing is offered.
      this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_SET_DEV_CONFIG_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmSetDevConfigCmd(
        GapmOperationFlags.GAPM_SET_DEV_CONFIG,
        GapRole.GAP_ROLE_CENTRAL,
        15000,
        new BdAddr(new byte[6]),
        new GapSecKey(sKeyTmpValue),
        GapmAddrType.GAPM_CFG_ADDR_PUBLIC,
        BleConfiguration.SupportLesc ? GapmPairingMode.GAPM_PAIRING_LEGACY | GapmPairingMode.GAPM_PAIRING_SEC_CON : GapmPairingMode.GAPM_PAIRING_LEGACY,
        0,
        0,
        new GapmAttCfgFlag(GapmWriteAttPerm.GAPM_WRITE_NO_AUTH, GapmWriteAttPerm.GAPM_WRITE_NO_AUTH, false, true, false),
        27,
        328,
        BleConfiguration.MaxAttMtu,
        BleConfiguration.MaxAttMtu,
        0,
        new GapmAudioCfgFlag(true),
        GapRate.GAP_RATE_LE_1MBPS,
        GapRate.GAP_RATE_LE_1MBPS)));
    }

    protected override void Cleanup()
    {
      // Unsubscribing keeps this task from reacting to frames after it has ended.
      this.Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
      base.Cleanup();
    }

    public override string ToString()
    {
      return String.Format("Configure dongle");
    }
  }
}
