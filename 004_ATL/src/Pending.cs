// Temporary: types the shared MFC stand-ins (issue 8) are bringing; removed once they land.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct tagNMHDR { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IDispatch { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagRECT { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct tagCREATESTRUCTA { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CDocument { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CFormView { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CView { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CFrameWnd { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal struct CDateTimeCtrl { }
