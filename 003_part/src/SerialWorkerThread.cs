internal partial class Module1
{
	/// <summary>
	/// Treats lpArg as a CSerialEx and returns its thread procedure's result.
	/// </summary>
	internal unsafe static uint SerialWorkerThread(void* lpArg)
	{
		return Module1.SerialExThreadProc((CSerialEx*)lpArg);
	}
}
