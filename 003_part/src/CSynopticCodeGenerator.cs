using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

internal partial class Module1
{
	/// <summary>
	/// Fills each group of the synoptic code in turn from the generator's state. The steps keep
	/// their fixed order, so changing that order may change the coded report that is built.
	/// </summary>
	internal unsafe static void InitializeSynopticCode(CSynopticCodeGenerator* e, SynopticCode* pSynopticCode)
	{
		Module1.gfu(e, pSynopticCode);
		Module1.gfv(e, pSynopticCode);
		Module1.gfy(e, pSynopticCode);
		Module1.gfz(e, pSynopticCode);
		Module1.ggc(e, pSynopticCode);
		Module1.ggd(e, pSynopticCode);
		Module1.gge(e, pSynopticCode);
		Module1.ggf(e, pSynopticCode);
		Module1.ggg(e, pSynopticCode);
		Module1.ggh(e, pSynopticCode);
		Module1.ggj(e, pSynopticCode);
		Module1.ggk(e, pSynopticCode);
	}
}
/// <summary>
/// Handle of 8 bytes. Release must run exactly once for each live handle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
internal struct ResourceHandle
{
	[SpecialName]
	public unsafe static void Release(ResourceHandle* e)
	{
		Module1.ein(e);
	}
}
/// <summary>
/// The copy hooks of the ByteBlock types are empty, so copying one of these copies nothing through
/// the hook.
/// </summary>
[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
internal struct ByteBlockA
{
	[SpecialName]
	public unsafe static void CopyFrom(ByteBlockA* e, ByteBlockA* f)
	{
	}
}
[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct ByteBlockB
{
	[SpecialName]
	public unsafe static void CopyFrom(ByteBlockB* e, ByteBlockB* f)
	{
	}
}
