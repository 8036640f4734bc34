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
		// The offsets step by 4 because DwordValue is declared with a size of 4. A new field added
		// to the layout must also get a line here, or copies will silently drop it.
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 12), (DwordValue*)((byte*)f + 12));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 16), (DwordValue*)((byte*)f + 16));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 20), (DwordValue*)((byte*)f + 20));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 24), (DwordValue*)((byte*)f + 24));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 28), (DwordValue*)((byte*)f + 28));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 32), (DwordValue*)((byte*)f + 32));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 36), (DwordValue*)((byte*)f + 36));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 40), (DwordValue*)((byte*)f + 40));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 44), (DwordValue*)((byte*)f + 44));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 48), (DwordValue*)((byte*)f + 48));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 52), (DwordValue*)((byte*)f + 52));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 56), (DwordValue*)((byte*)f + 56));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 60), (DwordValue*)((byte*)f + 60));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 64), (DwordValue*)((byte*)f + 64));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 68), (DwordValue*)((byte*)f + 68));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 72), (DwordValue*)((byte*)f + 72));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 76), (DwordValue*)((byte*)f + 76));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 80), (DwordValue*)((byte*)f + 80));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 84), (DwordValue*)((byte*)f + 84));
		Module1.CopyStringHandle((DwordValue*)((byte*)e + 88), (DwordValue*)((byte*)f + 88));
		return e;
	}
}
/// <summary>
/// Native value of exactly 4 bytes. CopyFrom and Destroy are its copy and release hooks, so it must
/// not be copied or freed as plain bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4), DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct DwordValue
{
	[SpecialName]
	public unsafe static void CopyFrom(DwordValue* e, DwordValue* f)
	{
		Module1.ConstructStringHandle(e, f);
	}

	[SpecialName]
	public unsafe static void Destroy(DwordValue* e)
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
