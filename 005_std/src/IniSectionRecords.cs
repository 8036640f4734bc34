/// <summary>
/// The std::vector helpers behind the records (28-byte std::string) of CIniFile's sections.
/// </summary>
internal unsafe partial class Module1
{
	/// <summary>
	/// The allocator's allocate: raw storage for _Count records, none built.
	/// </summary>
	internal static std.basic_string* AllocateRecordStorage(std.RecordAllocator* allocator, uint _Count)
	{
		return (std.basic_string*)@new(_Count * 28u);
	}

	/// <summary>
	/// A section's destructor: its three record vectors, last member first.
	/// </summary>
	internal static void DestroySection(CIniFile.section* section)
	{
		ReleaseRecords((std.RecordVector*)((nint)section + 48));
		ReleaseRecords((std.RecordVector*)((nint)section + 24));
		ReleaseRecords((std.RecordVector*)section);
	}
}
