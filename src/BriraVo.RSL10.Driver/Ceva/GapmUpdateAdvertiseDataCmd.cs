/*
 * Builds the outgoing bytes for a command that carries an operation, advertising data and scan
 * response data, with each array preceded by its length byte. The type only encodes; it has no
 * reading constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmUpdateAdvertiseDataCmd : IEncodable
    {
        public GapmAirOperation Operation {get; private set;}

        public byte AdvDataLen {get; private set;}

        public AdvDataArray AdvData {get; private set;}

        public byte ScanRspDataLen {get; private set;}

        public ScanRspDataArray ScanRspData {get; private set;}

        public GapmUpdateAdvertiseDataCmd(GapmAirOperation operation, byte advDataLen, AdvDataArray advData, byte scanRspDataLen, ScanRspDataArray scanRspData)
        {
            this.Operation = operation;
            this.AdvDataLen = advDataLen;
            this.AdvData = advData;
            this.ScanRspDataLen = scanRspDataLen;
            this.ScanRspData = scanRspData;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // This padding runs on an empty block, so it adds nothing before Operation.
            while(dataBlock.Count % GapmAirOperation.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Operation.Encode());
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            // AdvDataLen and ScanRspDataLen are written as given. Encode does not work them out
            // from the arrays, so callers must keep each length in step with its array.
            dataBlock.Add(this.AdvDataLen);
            while(dataBlock.Count % AdvDataArray.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.AdvData.Encode());
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.ScanRspDataLen);
            // Pads so that ScanRspData starts on a multiple of ScanRspDataArray.Alignment; no
            // trailing pad follows it.
            while(dataBlock.Count % ScanRspDataArray.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.ScanRspData.Encode());
            return dataBlock;
        }
    }
}
