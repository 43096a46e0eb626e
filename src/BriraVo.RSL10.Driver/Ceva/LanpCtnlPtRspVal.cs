using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	/// <summary>
	/// Holds either a route count or a route name. The constructor used fixes which one Encode
	/// writes, and the other is left 0 or null.
	/// </summary>
	public class LanpCtnlPtRspVal : IEncodable
	{

		private enum UsedVariable
		{
			NumberOfRoutes,
			Route
		};

		private UsedVariable usedVariable = new UsedVariable();

		public static Int32 Alignment => 2;

		public UInt16 NumberOfRoutes { get; private set; }//!<  for Location and Navigation which defines the total number of routes which is added, deleted or recalculated when the procedure is finished.
		public LanpRouteName Route { get; private set; }//!<  for Select Route which is the currently selected route

		public LanpCtnlPtRspVal(UInt16 numberOfRoutes)
		{
			usedVariable = UsedVariable.NumberOfRoutes;

			NumberOfRoutes = numberOfRoutes;
			Route = null;
		}

		public LanpCtnlPtRspVal(LanpRouteName route)
		{
			usedVariable = UsedVariable.Route;

			Route = route;
			NumberOfRoutes = 0;
		}

		/// <summary>
		/// Both readings start from the same offset with separate copies; exceptions are swallowed,
		/// so a member that fails to parse stays 0 or null.
		/// </summary>
		public LanpCtnlPtRspVal(Byte[] data, ref Int32 offset)
		{
			try {
				// NumberOfRoutes needs an even offset, so offset 3 is read from 4.
				Int32 tempOffset = (offset + 1) / 2 * 2;
				NumberOfRoutes = Utility.ReadUInt16LittleEndian(data, tempOffset);
			}
			catch { }
			try {
				Int32 tempOffset = offset;
				Route = new LanpRouteName(data, ref tempOffset);
			}
			catch { }
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			DataBlock newBlock = new DataBlock();

			switch (usedVariable) {
				case UsedVariable.NumberOfRoutes:
					newBlock.Add(NumberOfRoutes);
					break;
				case UsedVariable.Route:
					newBlock = Route.Encode();
					break;
			}

			block.Add(newBlock);
			for (Int32 i = newBlock.Count; i < 0; i++) {
				block.Add((byte)0x00);
			}

			return block;
		}
	}
}
