/*
 * Labels a GATT write as a characteristic change indication. All sending comes from TaskGattWrite,
 * built here with its flag argument false, and only ToString differs, printing the connection
 * handle in two hex digits.
 */
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Adapter.Remote
{
	internal class TaskCharacteristicChangeIndication : TaskGattWrite
	{
		internal TaskCharacteristicChangeIndication(Local.Central central, Peripheral peripheral, ushort handle, byte[] value, int timeout, CancellationToken cancellationToken)
			: base(central, peripheral, handle, value, false, timeout, cancellationToken)
		{
		}

		public override string ToString()
		{
			return string.Format("Change Indication (Connection:0x{0:X2} Handle:0x{1:X4} Data:0x{2})",
				Peripheral.ConnectionHandle, Handle, BinaryString.ToString(Value));
		}
	}
}
