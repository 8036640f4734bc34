// The serial port classes the loggers use (CSerial's open and set-up, CSerialEx's watcher thread,
// CSerialWnd's open and close), the document's port threads, and the socket's and shared
// memory's missing members.
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>AfxBeginThread for a worker: the thread runs entry(arg); its handle is returned.</summary>
	internal unsafe static int BeginThread(delegate*<void*, uint> entry, void* arg)
	{
		var thread = new Thread(() => entry(arg)) { IsBackground = true };
		void* handle = Module1.ThreadHandle(thread);
		thread.Start();
		return (int)handle;
	}

	/// <summary>CSerialWnd::Open: CSerial::Open (the device read and write, no sharing), then the
	/// window, message and lParam its events are posted with, then CSerialEx's watcher thread.
	/// ERROR_SUCCESS (0), or the error, kept at 4.</summary>
	internal unsafe static int OpenSerialWnd(CSerialWnd* e, sbyte* lpszDevice, HWND__* hwndDest, uint nComMsg, int lParam, uint dwInQueue, uint dwOutQueue)
	{
		void* handle = Module1.CreateFileA(lpszDevice, 3221225472U, 0U, null, 3U, 0U, null);
		if ((int)handle == -1)
			return *(int*)((byte*)e + 4) = (int)Module1.GetLastError();
		*(int*)((byte*)e + 4) = 0;
		*(int*)((byte*)e + 12) = (int)handle;
		*(int*)((byte*)e + 44) = (int)hwndDest;
		*(int*)((byte*)e + 48) = (int)nComMsg;
		*(int*)((byte*)e + 52) = lParam;
		*(int*)((byte*)e + 36) = 1;
		*(int*)((byte*)e + 28) = Module1.BeginThread(&Module1.SerialWorkerThread, e);
		return 0;
	}

	/// <summary>CSerial::Setup for the rate and data bits: the port's DCB takes them (SetCommState).
	/// ERROR_SUCCESS (0), or the error, kept at 4.</summary>
	internal unsafe static int SetupSerialPort(CSerial* e, CSerial.EBaudrate eBaudrate, CSerial.EDataBits eDataBits)
	{
		byte* dcb = stackalloc byte[28];
		*(int*)(dcb + 4) = (int)eBaudrate;
		dcb[18] = (byte)eDataBits;
		return *(int*)((byte*)e + 4) = Module1.SetCommState((void*)(*(int*)((byte*)e + 12)), dcb) != 0 ? 0 : (int)Module1.GetLastError();
	}

	/// <summary>CSerialWnd::Close: stops the watcher thread and waits for it, then closes the port.</summary>
	internal unsafe static void CloseSerialWnd(CSerialWnd* e)
	{
		if (*(int*)((byte*)e + 28) != 0)
		{
			*(int*)((byte*)e + 36) = 0;
			Module1.WaitForSingleObject(*(void**)((byte*)e + 28), uint.MaxValue);
			Module1.CloseHandle(*(void**)((byte*)e + 28));
			*(int*)((byte*)e + 28) = 0;
		}
		Module1.CloseSerial((CSerial*)e);
	}

	/// <summary>CSerialEx's watcher: while it runs, waits for received bytes and posts each event
	/// (CSerialWnd::OnEvent) to the window; an error ends it with EEventUnknown.</summary>
	internal unsafe static uint SerialExThreadProc(CSerialEx* e)
	{
		uint mask;
		while (!Module1.IsSerialExIdle(e))
		{
			if (Module1.WaitCommEvent((void*)(*(int*)((byte*)e + 12)), &mask, 100U) == 0)
			{
				Module1.PostEventMessage((CSerialWnd*)e, CSerial.EEvent.EEventUnknown, CSerial.EError.EErrorIOE);
				return 1U;
			}
			if (mask != 0U && !Module1.IsSerialExIdle(e))
			{
				Module1.PostEventMessage((CSerialWnd*)e, CSerial.EEvent.EEventRecv, CSerial.EError.EErrorUnknown);
				Thread.Sleep(20);
			}
		}
		return 0U;
	}

	/// <summary>CSerial::Read until nothing waits: the bytes read, as text.</summary>
	internal unsafe static string ReadSerialText(CSerial* e)
	{
		sbyte* buffer = stackalloc sbyte[256];
		uint read;
		var text = new System.Text.StringBuilder();
		while (Module1.ReadFile((void*)(*(int*)((byte*)e + 12)), buffer, 255U, &read, null) != 0 && read > 0U)
			text.Append(new string(buffer, 0, (int)read));
		return text.ToString();
	}

	/// <summary>The open thread's request: opens the document's port on the thread's device for
	/// the view (WM_USER + 1 brings its events) and sets it to the document's rate (2480) and data
	/// bits (2484); a port that can't be opened or set is reported.</summary>
	internal unsafe static void OpenInputSerialPort(COpenInputSerialPortThread* e)
	{
		CAutoImetDataLoggerDoc* doc = *(CAutoImetDataLoggerDoc**)((byte*)e + 8);
		int error = Module1.OpenSerialPort((CSerialMFC*)((byte*)doc + 1028), Module1.GetString((byte*)e + 12), *(CWnd**)((byte*)e + 16), WM_USER + 1U, 0, 0U, 0U);
		if (error == 0)
			error = Module1.SetupSerialPort((CSerial*)((byte*)doc + 1028), Module1.ParseBaudRate((CString*)((byte*)doc + 2480)), Module1.ParseDataBits((CString*)((byte*)doc + 2484)));
		if (error != 0)
			Module1.AfxMessageBox("Unable to open serial port " + Module1.GetStringText((byte*)e + 12) + " (error " + error + ").", 16U, 0U);
	}

	/// <summary>The read thread: until stopped, a read request (24) reads what waits on the port
	/// into the document.</summary>
	internal unsafe static uint ReadInputSerialPortThreadProc(CReadInputSerialPortThread* e)
	{
		while (*(int*)((byte*)e + 4) == 0)
		{
			if (*(int*)((byte*)e + 24) == 1)
			{
				Module1.OnPortEvent(*(int*)((byte*)e + 8), (uint)CSerial.EEvent.EEventRecv, 0);
				*(int*)((byte*)e + 24) = 0;
			}
			Module1.Sleep(10U);
		}
		return 0U;
	}

	/// <summary>Stops a port thread (its stop flag at 4), waits up to dwTimeout ms for its thread (at
	/// 20) and frees it.</summary>
	internal unsafe static void StopOpenPortThread(int thread, uint dwTimeout)
	{
		if (thread == 0)
			return;
		*(int*)(thread + 4) = 1;
		Module1.WaitForSingleObject((void*)(*(int*)(thread + 20)), dwTimeout);
		Module1.CloseHandle((void*)(*(int*)(thread + 20)));
		Module1.DestroyStringHandle((void*)(thread + 12));
		Module1.delete((void*)thread);
	}

	internal unsafe static void StopReadPortThread(int thread, uint dwTimeout) => Module1.StopOpenPortThread(thread, dwTimeout);

	/// <summary>A port thread for doc on device, reporting to the view's window; started at once.</summary>
	internal unsafe static int NewPortThread(CAutoImetDataLoggerDoc* doc, string device, CWnd* view, delegate*<void*, uint> entry)
	{
		byte* thread = (byte*)Module1.NewZeroed(28U);
		*(int*)(thread + 8) = (int)doc;
		Module1.SetStringText(thread + 12, device);
		*(int*)(thread + 16) = (int)view;
		*(int*)(thread + 20) = Module1.BeginThread(entry, thread);
		return (int)thread;
	}

	/// <summary>CWSocket's destructor: closes the socket and gives up its share of the count.</summary>
	internal unsafe static void DestroySocket(CWSocket* e)
	{
		Module1.CloseSocket(e);
		int* count = *(int**)((byte*)e + 8);
		if (count != null && --*count == 0)
			Module1.delete(count);
		*(int*)((byte*)e + 8) = 0;
	}

	/// <summary>Throws the socket error (0: the last one) as CWSocketException does.</summary>
	internal static void ThrowSocketException(int nError)
	{
		throw new System.Net.Sockets.SocketException(nError != 0 ? nError : Marshal.GetLastWin32Error());
	}

	/// <summary>CSharedMemory's constructor: size bytes under name, with its own mutex; nothing
	/// mapped yet.</summary>
	internal unsafe static CSharedMemory* ConstructSharedMemory(CSharedMemory* e, string name, uint size)
	{
		Module1.Zero(e, 52);
		*(int*)((byte*)e + 12) = -1;
		*(int*)((byte*)e + 20) = (int)size;
		Module1.SetStringText((byte*)e + 28, name);
		*(void**)((byte*)e + 48) = Module1.CreateMutexA(null, 0, null);
		return e;
	}
}
