/*
 * Holds one of four alternative parameter values for a control-point request; the constructor that
 * is called decides which one. Encoding writes only the chosen value, padded to four bytes.
 * Decoding cannot tell which alternative was sent, so it reads all four from the same start and
 * leaves the choice to the caller.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LanpLnCtnlPtReqVal : IEncodable
	{

		private enum UsedVariable
		{
			CumulVal,
			MaskContentOrRouteNumber,
			ControlValueOrFixRate,
			Elevation
		};

		/// <summary>
		/// Defaults to the first member, CumulVal, which the byte-decoding constructor leaves in
		/// place.
		/// </summary>
		private UsedVariable usedVariable = new UsedVariable();

		public static Int32 Alignment => 4;

		/// <summary>
		///  which is the number of location and speed reports before the sensor sends location and speed by indication or notification
		/// </summary>
		public UInt32 CumulVal { get; private set; }

		public UInt16 MaskContentOrRouteNumber { get; private set; }

		public Byte ControlValueOrFixRate { get; private set; }

		/// <summary>
		///  which is the new elevation of the sensor from mean sea level in meters. Value is Elevation * 1000. For example, elevation of 2.451 m will be represented by value of 2451. 
		/// </summary>
		public Int32 Elevation { get; private set; }

		public LanpLnCtnlPtReqVal(UInt32 cumulVal)
		{
			usedVariable = UsedVariable.CumulVal;

			CumulVal = cumulVal;
			MaskContentOrRouteNumber = 0;
			ControlValueOrFixRate = 0;
			Elevation = 0;
		}

		public LanpLnCtnlPtReqVal(UInt16 maskContentOrRouteNumber)
		{
			usedVariable = UsedVariable.MaskContentOrRouteNumber;

			MaskContentOrRouteNumber = maskContentOrRouteNumber;
			CumulVal = 0;
			ControlValueOrFixRate = 0;
			Elevation = 0;
		}

		/// <summary>
		/// Overloads are picked by argument type. An int literal binds to the Int32 elevation
		/// overload, so a Byte or UInt16 value needs a cast to reach this overload or the previous
		/// one.
		/// </summary>
		public LanpLnCtnlPtReqVal(Byte controlValueOrFixRate)
		{
			usedVariable = UsedVariable.ControlValueOrFixRate;

			ControlValueOrFixRate = controlValueOrFixRate;
			CumulVal = 0;
			MaskContentOrRouteNumber = 0;
			Elevation = 0;
		}

		public LanpLnCtnlPtReqVal(Int32 elevation)
		{
			usedVariable = UsedVariable.Elevation;

			Elevation = elevation;
			CumulVal = 0;
			MaskContentOrRouteNumber = 0;
			ControlValueOrFixRate = 0;
		}

		/// <summary>
		/// Each read sits in its own try, so a buffer too short for one reading leaves that
		/// property at 0. The offset is never changed here, so the caller's position stays at the
		/// start of the value.
		/// </summary>
		public LanpLnCtnlPtReqVal(Byte[] data, ref Int32 offset)
		{
			try {
				Int32 tempOffset = (offset + 3) / 4 * 4;
				CumulVal = Utility.ReadUInt32LittleEndian(data, tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = (offset + 1) / 2 * 2;
				MaskContentOrRouteNumber = Utility.ReadUInt16LittleEndian(data, tempOffset);
			}
			catch { }
			try {
				// A single byte needs no alignment, so it is read at the offset itself.
				ControlValueOrFixRate = Utility.ReadUInt8(data, offset);
			}
			catch { }
			try {
				Int32 tempOffset = (offset + 3) / 4 * 4;
				Elevation = Utility.ReadInt32LittleEndian(data, tempOffset);
			}
			catch { }
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			DataBlock newBlock = new DataBlock();

			switch (usedVariable) {
				case UsedVariable.CumulVal:
					newBlock.Add(CumulVal);
					break;
				case UsedVariable.MaskContentOrRouteNumber:
					newBlock.Add(MaskContentOrRouteNumber);
					break;
				case UsedVariable.ControlValueOrFixRate:
					newBlock.Add(ControlValueOrFixRate);
					break;
				case UsedVariable.Elevation:
					newBlock.Add(Elevation);
					break;
			}

			block.Add(newBlock);
			// Pads the value to four bytes; a one-byte ControlValueOrFixRate gets three zeros
			// after it.
			for (Int32 i = newBlock.Count; i < 4; i++) {
				block.Add((byte)0x00);
			}
			return block;
		}
	}
}
