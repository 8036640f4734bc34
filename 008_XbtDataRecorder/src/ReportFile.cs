    /// <summary>
    /// 
    /// class CReportFile
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             cruise report data files.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CReportFile::setPcDate(string sPcDate)
        //
        //  Description: Set PC date attribute.
        //
        /////////////////////////////////////////////////////////////////////////////
        /// 
        internal static unsafe void CReportFile_setPcDate(
                CReportFile* _this,
                ATL.CStringW* sPcDate)
        {
            // Offset 20 holds the PC date string; CStringW assignment copies the value.
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 20), sPcDate);
        }
    }
