/*
 * Labels a GATT write as a characteristic change notification. The whole exchange with the dongle
 * is done by TaskGattWrite, which is built with its flag argument false. Only the ToString text
 * differs, showing connection and attribute handles in four hex digits and the value through
 * BinaryString.
 */
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Utility;
using Central = BriraVo.RSL10.Adapter.Local.Central;

namespace BriraVo.RSL10.Adapter.Remote
{
    internal class TaskCharacteristicChangeNotification : TaskGattWrite
	{
		internal TaskCharacteristicChangeNotification(Local.Central central, Peripheral peripheral, ushort handle, byte[] value, int timeout, CancellationToken cancellationToken)
            :base(central, peripheral, handle, value, false, timeout, cancellationToken)
		{
		}
        
		public override string ToString()
		{
			return string.Format("Change Notification (Connection:0x{0:X4} Handle:0x{1:X4} Data:0x{2})", Peripheral.ConnectionHandle, Handle, BinaryString.ToString(Value));
		}
    }
}
