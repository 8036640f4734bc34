/*
 * Looks up a temperature profile for a position from a SQLite database, using the shared SQLite
 * provider base for its connection and queries. The constructor runs the base constructor on the
 * same object. The existence check tests the database file first and only then the
 * WOA13_Temperature table. The profile query moves the position onto a .5 value within its whole
 * degree, then joins temperature rows to their depth and position rows, keeping depths no deeper
 * than the limit, and returns the rows as a DataTable.
 */
using System.Linq;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Data.SQLite;
using System.Windows;

    /// <summary>
    /// 
    /// class CClimatologyProvider
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             Climatology data, stored withing a SQLite data base.
    /// 
    /// </summary>
    /// 
    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CClimatologyProvider::CClimatologyProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CClimatologyProvider* CClimatologyProvider_CClimatologyProvider(CClimatologyProvider* _this)
        {
            // The provider and its base share one address, so the base constructor sets up the
            // string handle slots in place.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CClimatologyProvider::IsClimatologyTableExists()
        //
        //  Description: This function checks if the WOA13_Temperature table does exist 
        //               within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CClimatologyProvider_IsClimatologyTableExists(CClimatologyProvider* _this)
        {
            bool bExists = false;
            // The file check comes first so that a missing database gives false without opening a
            // connection, which by default would create an empty file.
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                bExists = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "WOA13_Temperature");
            }
            return bExists;
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CClimatologyProvider::GetTemperatureProfileFromWOA13_Tabled(float Lat, float Lon, float fMaxDepth)
        //
        //  Description: Get the WOA13 climatology temperature profile using the 
        //               WOA13_Temperature Table.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe DataTable CClimatologyProvider_GetTemperatureProfileFromWOA13_Tabled(CClimatologyProvider* _this, float Lat, float Lon, float fMaxDepth)
        {
            // The cast truncates toward zero, so the value lands on the .5 inside its whole
            // degree: 12.9 and 12.1 become 12.5, -12.9 becomes -12.5, and -0.3 becomes -0.5.
            if (Lat >= 0f)
            {
                Lat = (float)((int)Lat + 0.5);
            }
            else
            {
                Lat = (float)((int)Lat - 0.5);
            }
            // Longitude is moved the same way and stays signed; it is not shifted to a 0..360
            // range.
            if (Lon >= 0f)
            {
                Lon = (float)((int)Lon + 0.5);
            }
            else
            {
                Lon = (float)((int)Lon - 0.5);
            }

            // The aliases x, y and sd become the column names of the returned DataTable.
            string sQuery = "select WOA13_Temperature.Temperature \"x\",Depth.Depth \"y\",WOA13_Temperature.Standard_Deviation \"sd\"";
            sQuery = sQuery + " from WOA13_Temperature";
            sQuery = sQuery + " join Depth on WOA13_Temperature.Depth_Id=Depth.Id";
            sQuery = sQuery + " join Position on WOA13_Temperature.Position_Id=Position.Id";
            // The invariant culture writes the floats with a decimal point. The .5 values are
            // exact in binary, so they print as, for example, 12.5 for the equality test. The
            // depth limit is inclusive.
            sQuery = sQuery + string.Format(CultureInfo.InvariantCulture, " where Position.Longitude={0} and Position.Latitude={1} and Depth.Depth <= {2};", Lon, Lat, fMaxDepth);
            return CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this, sQuery);
        }
    }
