    /// <summary>
    /// 
    /// class CIridiumTransmissionProvider
    /// 
    /// Purpose : Provide access to Iridium transmission data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CIridiumTransmissionProvider::CIridiumTransmissionProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CIridiumTransmissionProvider* CIridiumTransmissionProvider_CIridiumTransmissionProvider(CIridiumTransmissionProvider* _this)
        {
            // Only the base provider is initialised here.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }
    }
