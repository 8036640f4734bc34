/*
 * Posts a serial event to a window, with the error in the high 16 bits and the event below.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	internal unsafe static void PostEventMessage(CSerialWnd* e, CSerial.EEvent eEvent, CSerial.EError eError)
	{
		Module1.PostMessageA(*(int*)((byte*)e + 44), (uint)(*(int*)((byte*)e + 48)), (uint)(ushort)eError << 16 | (uint)(ushort)eEvent, *(int*)((byte*)e + 52));
	}
}
