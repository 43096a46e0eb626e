/*
 * Holds a discovered GATT service together with the start and end handles of its attribute range.
 */
using Arendi.BleLibrary;

namespace BriraVo.RSL10.Adapter.Service
{
    public class Service : ServiceBase
    {
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }

        internal Service(Uuid uuid, ushort starthandle, ushort endhandle)
            : base(uuid, "BriraVo.RSL10.Adapter.Service.Service")
        {
            StartHandle = starthandle;
            EndHandle = endhandle;
        }
    }
}
