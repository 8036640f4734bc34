    /// <summary>
    /// 
    /// class CRemoteCommandSystemAdminDataProvider
    /// 
    /// Purpose : Provide access to remote command system admin data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CRemoteCommandSystemAdminDataProvider::CRemoteCommandSystemAdminDataProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CRemoteCommandSystemAdminDataProvider* CRemoteCommandSystemAdminDataProvider_CRemoteCommandSystemAdminDataProvider(CRemoteCommandSystemAdminDataProvider* _this)
        {
            // The base constructor holds all state; the destructor below only tears the base down.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CRemoteCommandSystemAdminDataProvider::~CRemoteCommandSystemAdminDataProvider()
        //
        //  Description: Destructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CRemoteCommandSystemAdminDataProvider_Destroy(CRemoteCommandSystemAdminDataProvider* _this)
        {
            // Delegates entirely to the base destructor, since this type owns nothing extra.
            CSQLiteDataProvider_Destroy((CSQLiteDataProvider*)_this);
        }
    }
