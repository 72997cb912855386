/// <summary>
/// Static helpers that read, set, add or clear one bit by zero-based index, in byte and int
/// overloads; each returns the changed value instead of changing its argument.
/// </summary>
public class BitMath
{
	private BitMath() { }

	public static bool GetBit(byte data, int index)
	{
		return ((data >> index) & 0x1) == 0x1;
	}

	public static byte SetBit(byte data, int index, bool value = true)
	{
		// The mask is cut to a byte, so an index of 8 or more gives a mask of 0 and the data comes
		// back unchanged.
		int mask = ((byte)(0x1 << index));
		return (byte)((data & (~mask)) | (value ? mask : 0));
	}

	public static byte AddBit(byte data, int index)
	{
		return (byte)(data | (0x1 << index));
	}

	public static byte RemBit(byte data, int index)
	{
		return (byte)(data & ~(0x1 << index));
	}

	public static bool GetBit(int data, int index)
	{
		return ((data >> index) & 0x1) == 0x1;
	}

	public static int SetBit(int data, int index, bool value = true)
	{
		int mask = 0x1 << index;
		return (data & (~mask)) | (value ? mask : 0);
	}

	public static int AddBit(int data, int index)
	{
		return (data | (0x1 << index));
	}

	public static int RemBit(int data, int index)
	{
		return (data & ~(0x1 << index));
	}
}
