using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	/// <summary>
	/// Holds one of several value kinds. The constructor used records which one Encode writes and
	/// sets the others to zero or null.
	/// </summary>
	public class LancValueTag : IEncodable
	{

		private enum UsedVariable
		{
			LnFeat,
			LocSpeed,
			PosQ,
			Navigation,
			NtfCfg
		};

		/// <summary>
		/// new UsedVariable() yields the first member, LnFeat.
		/// </summary>
		private UsedVariable usedVariable = new UsedVariable();

		public static Int32 Alignment => 4;

		public UInt32 LnFeat { get; private set; }//!< LN feature LN Feature characteristic indicates the supported features of the Location and Navigation Service server. 
		public LanpLocSpeed LocSpeed { get; private set; }//!< Location and speed LN Location and Speed characteristic is used to send speed and location measurements from sensor to collector
		public LanpPosq PosQ { get; private set; }//!< Position quality LN Position Quality characteristic is used to send the values of the position information from the collector to the sensor. 
		public LanpNavigation Navigation { get; private set; }//!< Navigation LN Navigation characteristic is used to send navigational system data from the sensor to the collector. 


		public UInt16 NtfCfg { get; private set; }//!< Notification configuration

		public LancValueTag(UInt32 lnFeat)
		{
			usedVariable = UsedVariable.LnFeat;

			LnFeat = lnFeat;
			LocSpeed = null;
			PosQ = null;
			Navigation = null;
			NtfCfg = 0;
		}

		public LancValueTag(LanpLocSpeed locSpeed)
		{
			usedVariable = UsedVariable.LocSpeed;

			LnFeat = 0;
			LocSpeed = locSpeed;
			PosQ = null;
			Navigation = null;
			NtfCfg = 0;
		}

		public LancValueTag(LanpPosq posQ)
		{
			usedVariable = UsedVariable.PosQ;

			LnFeat = 0;
			LocSpeed = null;
			PosQ = posQ;
			Navigation = null;
			NtfCfg = 0;
		}

		public LancValueTag(LanpNavigation navigation)
		{
			usedVariable = UsedVariable.Navigation;

			LnFeat = 0;
			LocSpeed = null;
			PosQ = null;
			Navigation = navigation;
			NtfCfg = 0;
		}

		public LancValueTag(UInt16 ntfCfg)
		{
			usedVariable = UsedVariable.NtfCfg;

			LnFeat = 0;
			LocSpeed = null;
			PosQ = null;
			Navigation = null;
			NtfCfg = ntfCfg;
		}

		/// <summary>
		/// Parses every interpretation from the same starting offset. Each uses its own copy, so a
		/// failed read cannot shift the others, and any exception is swallowed, leaving that member
		/// at its default.
		/// </summary>
		public LancValueTag(Byte[] data, ref Int32 offset)
		{
			try {
				// LnFeat needs a 4-byte boundary, so offset 5 is read from 8.
				Int32 tempOffset = (offset + 3) / 4 * 4;
				LnFeat = Utility.ReadUInt32LittleEndian(data, tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = offset;
				LocSpeed = new LanpLocSpeed(data, ref tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = offset;
				PosQ = new LanpPosq(data, ref tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = offset;
				Navigation = new LanpNavigation(data, ref tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = (offset + 1) / 2 * 2;
				NtfCfg = Utility.ReadUInt16LittleEndian(data, tempOffset);

			}
			catch { }
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			DataBlock newBlock = new DataBlock();

			// Only the selected member is written; if a reference member was given as null,
			// calling its Encode throws.
			switch (usedVariable) {
				case UsedVariable.LnFeat:
					newBlock.Add(LnFeat);
					break;
				case UsedVariable.LocSpeed:
					newBlock = LocSpeed.Encode();
					break;
				case UsedVariable.PosQ:
					newBlock = PosQ.Encode();
					break;
				case UsedVariable.Navigation:
					newBlock = Navigation.Encode();
					break;
				case UsedVariable.NtfCfg:
					newBlock.Add(NtfCfg);
					break;
			}

			block.Add(newBlock);
			for (Int32 i = newBlock.Count; i < 0; i++) {
				block.Add((Byte)0x0);
			}
			return block;
		}
	}
}
