using System.Collections.Generic;

    /// <summary>
    /// 
    /// class CAdminDataProvider
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             admin data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CAdminDataProvider::CAdminDataProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CAdminDataProvider* CAdminDataProvider_CAdminDataProvider(CAdminDataProvider* _this)
        {
            // The base constructor sets up the shared connection and path fields; this type adds
            // no state of its own.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CAdminDataProvider::SetValue(string sKey, string sValue)
        //
        //  Description: Update the value stored for the given key in the Admin table.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CAdminDataProvider_SetValue(CAdminDataProvider* _this, string sKey, string sValue)
        {
            // Silently does nothing when the database file or Admin table is missing, so callers
            // get no signal that the value was not stored.
            if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)_this))
            {
                if (CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)_this, "Admin"))
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("Value", sValue);
                    // The key is quoted with doubled single quotes, so a key containing an
                    // apostrophe still matches literally.
                    CSQLiteDataProvider_Update((CSQLiteDataProvider*)_this, "Admin", data, string.Format("Key = {0}", QuoteSqlText(sKey)));
                }
            }
        }
    }
