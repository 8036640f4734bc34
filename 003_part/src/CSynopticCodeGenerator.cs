/*
 * Builds a synoptic report by having the generator add each group to one SynopticCode in a fixed
 * sequence. The groups run from call sign and time through position, wind, temperatures and
 * pressure to ship movement, sea temperature and wet bulb. The file also declares ResourceHandle,
 * which is released through ReleaseResourceHandle, and allocator types with empty copy hooks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

internal partial class Module1
{
	internal unsafe static void InitializeSynopticCode(CSynopticCodeGenerator* e, SynopticCode* pSynopticCode)
	{
		// Each adder receives the same generator and target, and the adders run in the order
		// listed.
		Module1.AddCallSignGroups(e, pSynopticCode);
		Module1.AddDayHourGroup(e, pSynopticCode);
		Module1.AddLatitudeGroup(e, pSynopticCode);
		Module1.AddLongitudeGroup(e, pSynopticCode);
		Module1.AddIndicatorGroup(e, pSynopticCode);
		Module1.AddWindGroup(e, pSynopticCode);
		Module1.AddAirTemperatureGroup(e, pSynopticCode);
		Module1.AddDewPointGroup(e, pSynopticCode);
		Module1.AddPressureGroup(e, pSynopticCode);
		Module1.AddShipMovementGroup(e, pSynopticCode);
		Module1.AddSeaTemperatureGroup(e, pSynopticCode);
		Module1.AddWetBulbGroup(e, pSynopticCode);
	}
}
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
internal struct ResourceHandle
{
	[SpecialName]
	public unsafe static void Release(ResourceHandle* e)
	{
		Module1.ReleaseResourceHandle(e);
	}
}
/// <summary>
/// The copy hooks of the allocator types are empty, so copying one of these copies nothing through
/// the hook.
/// </summary>
[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
internal struct StdStringAllocator
{
	[SpecialName]
	public unsafe static void CopyFrom(StdStringAllocator* e, StdStringAllocator* f)
	{
	}
}
[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct SectionAllocator
{
	[SpecialName]
	public unsafe static void CopyFrom(SectionAllocator* e, SectionAllocator* f)
	{
	}
}
