internal partial class Module1
{
	/// <summary>
	/// Copies the heading into the CString at offset 16 through CopyStringHandle.
	/// </summary>
	internal unsafe static void SetShipHeading(CVosClimMetadata* e, CString* sShipHeading)
	{
		Module1.CopyStringHandle((CString*)((byte*)e + 16), sShipHeading);
	}
}
