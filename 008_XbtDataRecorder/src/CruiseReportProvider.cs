using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.IO;

    /// <summary>
    /// 
    /// class CCruiseReportProvider
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             cruise report data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::CCruiseReportProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CCruiseReportProvider* CCruiseReportProvider_CCruiseReportProvider(CCruiseReportProvider* _this)
        {
            // Only the base provider is initialised here.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::UpdateXBT_Note(string sLaunchNo, string sNote, string sTimeStamp)
        //
        //  Description: Update the Note column in XBT toble.
        //
        /////////////////////////////////////////////////////////////////////////////
        /// 
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_UpdateXBT_Note(CCruiseReportProvider* _this, string sLaunchNo, string sNote, string sTimeStamp)
        {
            // Returns false both when the database or table is missing and when the update fails.
            bool bResult = false;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                if (CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "XBT"))
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("Note", sNote);
                    data.Add("TimeStamp", sTimeStamp);
                    // Every row with this launch number is updated, so duplicate launch numbers
                    // all receive the same note.
                    bResult = CSQLiteDataProvider_Update((CSQLiteDataProvider*)_this, "XBT", data, string.Format("LaunchNo = {0}", QuoteSqlText(sLaunchNo)));
                }
            }
            return bResult;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsXBTTableExists()
        //
        //  Description: This function checks if the XBT table does exist within the 
        //               current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsXBTTableExist(CCruiseReportProvider* _this)
        {
            bool bExists = false;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                bExists = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "XBT");
            }
            return bExists;
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::GetNumberOfXBTRecords()
        //
        //  Description: Get the number of records in the XBT table in the data base. 
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe int CCruiseReportProvider_GetNumberOfXBTRecords(CCruiseReportProvider* _this)
        {
            // Delegates to the base row count for the XBT table.
            return CSQLiteDataProvider_GetNumberOfRecords((CSQLiteDataProvider*)_this, "XBT");
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::AddXBTRecord(string sLaunchNo, string sProbeType, string sTotalWaterDepth,
        //                           string sDate, string sTime, string sLatitude, string sLongitude,
        //                           string sLaunchMethod, string sALNo, string sTubeNo, string sFileName,
        //                           string sSEASId, string sNote, string sTimeStamp)
        //
        //  Description: Add a new XBT record.
        //
        /////////////////////////////////////////////////////////////////////////////

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_AddXBTRecord(CCruiseReportProvider* _this, string sLaunchNo, string sProbeType, string sTotalWaterDepth,
                               string sDate, string sTime, string sLatitude, string sLongitude,
                               string sLaunchMethod, string sALNo, string sTubeNo, string sFileName,
                               string sSEASId, string sNote, string sTimeStamp)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // The new Id is the row count plus one, so deleting a row would make the next Id
            // collide with an existing one.
            int iId = CCruiseReportProvider_GetNumberOfXBTRecords(_this) + 1;
            data.Add("Id", iId.ToString());
            data.Add("LaunchNo", sLaunchNo);
            data.Add("ProbeType", sProbeType);
            data.Add("TotalWaterDepth", sTotalWaterDepth);
            data.Add("Date", sDate);
            data.Add("Time", sTime);
            data.Add("Latitude", sLatitude);
            data.Add("Longitude", sLongitude);
            data.Add("LaunchMethod", sLaunchMethod);
            data.Add("ALNo", sALNo);
            data.Add("TubeNo", sTubeNo);
            data.Add("FileName", sFileName);
            data.Add("SEASId", sSEASId);
            data.Add("Note", sNote);
            data.Add("TimeStamp", sTimeStamp);
            // No existence check is made here, unlike the update methods; a missing table shows up
            // as an insert failure.
            return CSQLiteDataProvider_Insert((CSQLiteDataProvider*)_this, "XBT", data);
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsXBTTableEmpty()
        //
        //  Description: Check if the XBT table within the current data base is empty.
        //
        /////////////////////////////////////////////////////////////////////////////

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsXBTTableEmpty(CCruiseReportProvider* _this)
        {
            // Meaning follows the base CheckTable result; the name suggests emptiness but the same
            // call is used for existence checks below.
            return CSQLiteDataProvider_CheckTable((CSQLiteDataProvider*)_this, "XBT");
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::GetXBTRecord(string sBegin, string sEnd)
        //
        //  Description: Get an XBT record from the XBT table using the given range.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe DataTable CCruiseReportProvider_GetXBTRecord(CCruiseReportProvider* _this, string sBegin, string sEnd)
        {
            string sColumns = "Id \"Id\", LaunchNo \"LaunchNo\", ProbeType \"ProbeType\", TotalWaterDepth \"TotalWaterDepth\", Date \"Date\", Time \"Time\", ";
            sColumns = sColumns + "Latitude \"Latitude\", Longitude \"Longitude\", LaunchMethod \"LaunchMethod\", ";
            sColumns = sColumns + "ALNo \"ALNo\", TubeNo \"TubeNo\", FileName \"FileName\", SEASId \"SEASId\", Note \"Note\", TimeStamp \"TimeStamp\"";
            // Ids are compared against quoted text values, so the range relies on SQLite's type
            // affinity for the Id column.
            string sQuery = "SELECT " + sColumns + " FROM XBT WHERE Id BETWEEN ";
            sQuery = sQuery + string.Format("{0} AND {1}", QuoteSqlText(sBegin), QuoteSqlText(sEnd)) + ";";
            return CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this, sQuery);
        }
        
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::GetLaunchNoWithFileName(string sFileName)
        //
        //  Description: Get a launch number from the given File name.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe int CCruiseReportProvider_GetLaunchNoWithFileName(CCruiseReportProvider* _this, string sFileName)
        {
            int iLaunchNo = 0;
            // The file name is matched as a substring, and % or _ inside it act as wildcards.
            string sQuery = "SELECT LaunchNo \"LaunchNo\" FROM XBT WHERE FileName LIKE " + QuoteSqlText("%" + sFileName + "%");
            // When several rows match, the last one read wins; with none, 0 is returned.
            foreach (DataRow row in CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this, sQuery).Rows)
            {
                // Throws if LaunchNo holds text that is not an integer.
                iLaunchNo = Convert.ToInt32(row["LaunchNo"].ToString());
            }
            return iLaunchNo;
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsNoteTableExists()
        //
        //  Description: Check if the note table does exist within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsNoteTableExist(CCruiseReportProvider* _this)
        {
            // Uses CheckTable rather than IsTableExists, so it does not first check that the
            // database file exists.
            return CSQLiteDataProvider_CheckTable((CSQLiteDataProvider*)_this, "Notes");
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsSetupTableExists()
        //
        //  Description: Check if the setup table does exist within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsSetupTableExists(CCruiseReportProvider* _this)
        {
            bool bExists = false;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                bExists = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "Setup");
            }
            return bExists;
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::GetNumberOfLaunches()
        //
        //  Description: Get the number of launches stored in the setup table of the 
        //               current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe DataTable CCruiseReportProvider_GetNumberOfLaunches(CCruiseReportProvider* _this)
        {
            // Null means the database or Setup table is missing; an empty table means Setup has no
            // rows.
            DataTable dtLaunches = null;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                if (CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "Setup"))
                {
                    dtLaunches = CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this, "SELECT NumberOfLaunches \"NumberOfLaunches\" FROM Setup;");
                }
            }
            return dtLaunches;
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::UpdateNumberOfLaunches(int iNumberOfLaunches)
        //
        //  Description: Update the number of launches within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_UpdateNumberOfLaunches(CCruiseReportProvider* _this, int iNumberOfLaunches)
        {
            bool bResult = false;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                if (CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "Setup"))
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("NumberOfLaunches", iNumberOfLaunches.ToString());
                    // Only the Setup row with Id 1 is updated, so the count lives in that single
                    // row.
                    bResult = CSQLiteDataProvider_Update((CSQLiteDataProvider*)_this, "Setup", data, string.Format("Id = {0}", "1"));
                }
            }
            return bResult;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsBuoyTableExists()
        //
        //  Description: Check if the buoy table does exist within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsBuoyTableExists(CCruiseReportProvider* _this)
        {
            // Same CheckTable form as the Notes check, without the file existence check.
            return CSQLiteDataProvider_CheckTable((CSQLiteDataProvider*)_this, "Buoy");
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CCruiseReportProvider::IsExtraTableExists()
        //
        //  Description: Check if the Extra table does exist within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CCruiseReportProvider_IsExtraTableExists(CCruiseReportProvider* _this)
        {
            // The Extra data is held in the AdditionalInfo table.
            return CSQLiteDataProvider_CheckTable((CSQLiteDataProvider*)_this, "AdditionalInfo");
        }
    }
