/*
 * Computes the standard reflected CRC-32 of a byte array, using a 256-entry lookup table built
 * once in the constructor and reused by every checksum call.
 */
using System;
using System.Text;

namespace ElneRex
{
	public class Crc32
	{
		uint[] table;

		public Crc32()
		{
			uint poly = 0xedb88320;
			table = new uint[256];

			uint temp = 0;

			for (uint i = 0; i < table.Length; ++i)
			{
				temp = i;

				for (int j = 8; j > 0; --j)
				{
					if ((temp & 1) == 1)
					{
						temp = (uint)((temp >> 1) ^ poly);
					}
					else
					{
						temp >>= 1;
					}
				}

				table[i] = temp;
			}
		}

		public uint ComputeChecksum(byte[] bytes)
		{
			// Starting from all ones and inverting at the end means an empty array gives 0.
			uint crc = 0xffffffff;

			for (int i = 0; i < bytes.Length; ++i)
			{
				byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
				crc = (uint)((crc >> 8) ^ table[index]);
			}

			return ~crc;
		}

		public byte[] ComputeChecksumBytes(byte[] bytes)
		{
			return BitConverter.GetBytes(ComputeChecksum(bytes));
		}
	}
}
