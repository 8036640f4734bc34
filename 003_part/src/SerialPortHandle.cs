internal partial class Module1
{
	/// <summary>
	/// The 1000 bytes at offsets 16 to 1015 are copied one byte at a time, as a fixed buffer. The
	/// fields around them use CopyStringHandle. The two raw ints at the end, the owner pointer at
	/// 1044 and the value at 1048, are copied as they are, so both copies refer to the same owner.
	/// </summary>
	internal unsafe static CSerialPortHandle* CopySerialPortHandle(CSerialPortHandle* e, CSerialPortHandle* f)
	{
		Module1.CopyStringHandle((CString*)((byte*)e + 12), (CString*)((byte*)f + 12));
		CSerialPortHandle* current = (CSerialPortHandle*)((byte*)e + 16);
		for (uint remaining = 1000u; remaining > 0u; remaining -= 1u)
		{
			*(sbyte*)current = *((sbyte*)current + ((byte*)f - (byte*)e));
			current = (CSerialPortHandle*)((byte*)current + 1L);
		}
		Module1.CopyStringHandle((CString*)((byte*)e + 1016), (CString*)((byte*)f + 1016));
		Module1.CopyStringHandle((CString*)((byte*)e + 1020), (CString*)((byte*)f + 1020));
		Module1.CopyStringHandle((CString*)((byte*)e + 1024), (CString*)((byte*)f + 1024));
		Module1.CopyStringHandle((CString*)((byte*)e + 1028), (CString*)((byte*)f + 1028));
		Module1.CopyStringHandle((CString*)((byte*)e + 1032), (CString*)((byte*)f + 1032));
		Module1.CopyStringHandle((CString*)((byte*)e + 1036), (CString*)((byte*)f + 1036));
		Module1.CopyStringHandle((CString*)((byte*)e + 1040), (CString*)((byte*)f + 1040));
		*(int*)((byte*)e + 1044) = *(int*)((byte*)f + 1044);
		*(int*)((byte*)e + 1048) = *(int*)((byte*)f + 1048);
		return e;
	}

	/// <summary>
	/// Reads back the raw owner pointer stored at offset 1044.
	/// </summary>
	internal unsafe static CSerial* GetOwnerSerial(CSerialPortHandle* e)
	{
		return (CSerial*)(*(int*)((byte*)e + 1044));
	}
}
