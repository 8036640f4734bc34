using System;

/// <summary>
/// This class handles connecting using a Remote Access Service (RAS) phone book entry.
/// </summary>
class CRasDial
{
    // ras connection
    private string m_sEntryName;
    /// <summary>
    /// These three fields are not read or written anywhere in this class.
    /// </summary>
    private string m_sPhoneNumber;
    private string m_sUserName;
    private string m_sPassword;

    // error capture
    private uint m_dwRetCode;
    private string m_sLastError;

    // use this pointer for ras functions
    private IntPtr m_hRasConn;

    /// <summary>
    /// Constructor
    /// </summary>
    public CRasDial()
    {
    }

    /// <summary>
    /// Set the RAS entry name used in this connection.
    /// </summary>
    public void SetEntryName(string sEntryName)
    {
        // The name is stored as given; nothing here checks it against the phone book.
        m_sEntryName = sEntryName;
    }

    /// <summary>
    /// Return the error code returned from the last RAS call.
    /// </summary>
    public uint GetLastErrorCode()
    {
        // This is zero until a RAS call stores a result.
        return m_dwRetCode;
    }

    /// <summary>
    /// Returns the human-readable description of the latest RAS error.
    /// </summary>
    public string GetLastErrorString()
    {
        // This is null until an error description is stored.
        return m_sLastError;
    }
}
