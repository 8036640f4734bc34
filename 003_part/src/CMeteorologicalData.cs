using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.VisualC;

internal partial class Module1
{
	/// <summary>
	/// Copies every 4-byte field from offset 12 through 88 of f into e, using CopyStringHandle so
	/// each field goes through its own assignment rather than a raw byte copy. Offsets 0 to 11 are
	/// never copied. Returns e, so assignments can be chained.
	/// </summary>
	internal unsafe static CMeteorologicalData* CopyMeteorologicalData(CMeteorologicalData* e, CMeteorologicalData* f)
	{
		// The offsets step by 4 because CString is declared with a size of 4. A new field added
		// to the layout must also get a line here, or copies will silently drop it.
		Module1.CopyStringHandle((CString*)((byte*)e + 12), (CString*)((byte*)f + 12));
		Module1.CopyStringHandle((CString*)((byte*)e + 16), (CString*)((byte*)f + 16));
		Module1.CopyStringHandle((CString*)((byte*)e + 20), (CString*)((byte*)f + 20));
		Module1.CopyStringHandle((CString*)((byte*)e + 24), (CString*)((byte*)f + 24));
		Module1.CopyStringHandle((CString*)((byte*)e + 28), (CString*)((byte*)f + 28));
		Module1.CopyStringHandle((CString*)((byte*)e + 32), (CString*)((byte*)f + 32));
		Module1.CopyStringHandle((CString*)((byte*)e + 36), (CString*)((byte*)f + 36));
		Module1.CopyStringHandle((CString*)((byte*)e + 40), (CString*)((byte*)f + 40));
		Module1.CopyStringHandle((CString*)((byte*)e + 44), (CString*)((byte*)f + 44));
		Module1.CopyStringHandle((CString*)((byte*)e + 48), (CString*)((byte*)f + 48));
		Module1.CopyStringHandle((CString*)((byte*)e + 52), (CString*)((byte*)f + 52));
		Module1.CopyStringHandle((CString*)((byte*)e + 56), (CString*)((byte*)f + 56));
		Module1.CopyStringHandle((CString*)((byte*)e + 60), (CString*)((byte*)f + 60));
		Module1.CopyStringHandle((CString*)((byte*)e + 64), (CString*)((byte*)f + 64));
		Module1.CopyStringHandle((CString*)((byte*)e + 68), (CString*)((byte*)f + 68));
		Module1.CopyStringHandle((CString*)((byte*)e + 72), (CString*)((byte*)f + 72));
		Module1.CopyStringHandle((CString*)((byte*)e + 76), (CString*)((byte*)f + 76));
		Module1.CopyStringHandle((CString*)((byte*)e + 80), (CString*)((byte*)f + 80));
		Module1.CopyStringHandle((CString*)((byte*)e + 84), (CString*)((byte*)f + 84));
		Module1.CopyStringHandle((CString*)((byte*)e + 88), (CString*)((byte*)f + 88));
		return e;
	}
}
/// <summary>
/// CString, a 4-byte slot. CopyFrom and Destroy are its copy and release hooks, so it must not be
/// copied or freed as plain bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4), DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct CString
{
	[SpecialName]
	public unsafe static void CopyFrom(CString* e, CString* f)
	{
		Module1.ConstructStringHandle(e, f);
	}

	[SpecialName]
	public unsafe static void Destroy(CString* e)
	{
		Module1.DestroyStringHandle(e);
	}
}
[StructLayout(LayoutKind.Sequential, Size = 116), MiscellaneousBits(64), NativeCppClass, UnsafeValueType, DebugInfoInPDB]
internal struct CIniFile
{
	/// <summary>
	/// Nested section of 72 bytes inside the 116-byte CIniFile layout. ReleaseSection must run once
	/// for each section that goes away.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 72), MiscellaneousBits(65), NativeCppClass, DebugInfoInPDB]
	internal struct section
	{
		[SpecialName]
		public unsafe static void ReleaseSection(section* e)
		{
			Module1.DestroySection(e);
		}
	}
}
