/*
 * Plain record of a wearable file's name, creation and modification times, version and size.
 */
using System;
using Blob = System.Byte;

namespace BleConnectionManager
{
	public class WearableFileHeader : WearableBaseData
	{
		public string FileName;
		public DateTime DateCreated;
		public DateTime DateModified;
		public int Version;
		public int FileSize;

		public WearableFileHeader()
		{
		}
	}
}
