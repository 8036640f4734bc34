internal partial class Module1
{
	/// <summary>
	/// Stores the course in the CString at offset 328 through CopyStringHandle rather than a byte
	/// copy.
	/// </summary>
	internal unsafe static void SetShipTrueCourse(CRcsData* e, CString* sShipTrueCourse)
	{
		Module1.CopyStringHandle((CString*)((byte*)e + 328), sShipTrueCourse);
	}

	/// <summary>
	/// Uses the same pattern for the field at offset 332.
	/// </summary>
	internal unsafe static void SetShipAverageSpeed3Hours(CRcsData* e, CString* s3HoursShipAverageSpeed)
	{
		Module1.CopyStringHandle((CString*)((byte*)e + 332), s3HoursShipAverageSpeed);
	}
}
