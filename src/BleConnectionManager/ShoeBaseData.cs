using System;

namespace BleConnectionManager
{
	//Base class for wearable sent data
	public class ShoeBaseData
	{
		//Byte array recieved hold the pure data
		public byte[] Bytes;
		public ShoeBaseData()
		{
		}

		public virtual String PrettyString()
		{
			return "needs to be implemented";
		}
	}
}
