using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The calibration coefficients dialog: a CDialog with 28 edit controls of 84 bytes from 116, the
/// icon at 2468, the read-only flag at 2472, the fields' CStrings from 2476 to 2584, and the
/// references to the primary and secondary coefficient objects at 2588 and 2596.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2600)]
[NativeCppClass]
internal struct CCalibrationCoefficientsDlg
{
}

/// <summary>
/// The owner's pointer to the primary sensor's coefficient object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct PrimaryCoefficientsRef
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct SecondaryCoefficientsRef
{
}

/// <summary>
/// The primary sensor's coefficients: CStrings from 12 to 68.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct PrimaryCoefficients
{
}

/// <summary>
/// The secondary sensor's coefficients: CStrings from 12 to 44.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct SecondaryCoefficients
{
}

/// <summary>
/// The password dialog: the password's CString at 116.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 120)]
[NativeCppClass]
internal struct CPasswordDlg
{
}

/// <summary>
/// The remote command settings dialog: the owner's command list at 116, six combos of 84 bytes
/// from 120, the six current commands' CStrings from 624 to 644, an edit control at 648 and its
/// CString at 732.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 736)]
[NativeCppClass]
internal struct CRemoteCommandSettingsDlg
{
}

/// <summary>
/// The TSG reader thread's object: its stop flag at 4 and its reader state at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CReadTsgSerialPortThread
{
}

/// <summary>
/// The reader state: the serial port's handle at 0 and the text read so far, a CString, at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SerialReaderState
{
}
