using System;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Data.SQLite;

    /// <summary>
    /// 
    /// class CBathymetryProvider
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             Mathymetry data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CBathymetryProvider::CBathymetryProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CBathymetryProvider* CBathymetryProvider_CBathymetryProvider(CBathymetryProvider* _this)
        {
            // All setup is delegated to the base provider; the database path must be set before
            // any query.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CBathymetryProvider::IsBathyTableExists()
        //
        //  Description: This function checks if the Bathy table does exist within the 
        //               current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CBathymetryProvider_IsBathyTableExists(CBathymetryProvider* _this)
        {
            // Checking the file first avoids opening a connection that would create an empty
            // database file.
            bool bExists = false;
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                bExists = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "Bathy");
            }
            return bExists;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CBathymetryProvider::GetWaterDepthEx(float Lat, float Lon)
        //
        //  Description: Get all depths of each points included in a [Lat -0.0167, Lat + 0.0167]
        //               and [Lon - 0.0167, Lon + 0.0167] rectangle.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe DataTable CBathymetryProvider_GetWaterDepthEx(CBathymetryProvider* _this, float Lat, float Lon)
        {
            // 0.016666668 degrees is one arc minute, so the box spans two minutes each way, about
            // 3.7 km of latitude.
            float fLatMax = Lat + 0.016666668f;
            float fLatMin = Lat - 0.016666668f;
            // Longitudes are moved to the 0..360 range used by the bathy table; for example -10
            // becomes 350 and 0 becomes 360. One within a minute east of 0 goes just over 360, so
            // its box wraps as one just west of 360 does.
            if (Lon < 0.016666668f)
            {
                Lon = Lon + 360f;
            }
            float fLonMax = Lon + 0.016666668f;
            float fLonMin = Lon - 0.016666668f;

            DataTable dtDepths;
            // When the box crosses 360 the upper edge wraps, e.g. Lon 359.99 gives max 0.0067, so
            // the query uses OR instead of BETWEEN.
            if (fLonMax > 360f)
            {
                fLonMax = fLonMax - 360f;
                // The floats are written with a decimal point whatever the culture.
                dtDepths = CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this,
                    string.Format(CultureInfo.InvariantCulture, "SELECT lat \"Lat\", lon \"Lon\", depth \"Depth\" FROM bathy WHERE (Lon > {0} OR Lon < {1}) AND (Lat BETWEEN {2} AND {3});",
                        fLonMin, fLonMax, fLatMin, fLatMax));
            }
            else
            {
                dtDepths = CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)_this,
                    string.Format(CultureInfo.InvariantCulture, "SELECT lat \"Lat\", lon \"Lon\", depth \"Depth\" FROM bathy WHERE (Lon BETWEEN {0} AND {1}) AND (Lat BETWEEN {2} AND {3});",
                        fLonMin, fLonMax, fLatMin, fLatMax));
            }
            return dtDepths;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CBathymetryProvider::returnWaterDepth(float Lat, float Lon)
        //
        //  Description: Get an average water depth of the given position at ~2km range.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe float CBathymetryProvider_returnWaterDepth(CBathymetryProvider* _this, float Lat, float Lon)
        {
            DataTable dtDepths = CBathymetryProvider_GetWaterDepthEx(_this, Lat, Lon);
            int iCount = 0;
            float fDepth = 0f;
            // Only negative depths are averaged, so land or zero-depth points are ignored.
            foreach (DataRow row in dtDepths.Rows)
            {
                // Depths are truncated to whole numbers before being summed.
                if (Convert.ToInt32(row["Depth"]) < 0)
                {
                    fDepth = Convert.ToInt32(row["Depth"]) + fDepth;
                    iCount = iCount + 1;
                }
            }
            // With no underwater points the result stays 0, which callers cannot tell apart from a
            // zero average.
            if (iCount > 0)
            {
                fDepth = fDepth / iCount;
            }
            return fDepth;
        }
    }
