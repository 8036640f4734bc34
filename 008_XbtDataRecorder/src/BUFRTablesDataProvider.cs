using System.Data.SQLite;

    /// <summary>
    /// 
    /// class CBUFRTablesDataProvider
    /// 
    /// Purpose : Provide a set of utilities method to manipulate
    ///             BUFR tables data, stored withing a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CBUFRTablesDataProvider::CBUFRTablesDataProvider()
        //
        //  Description: Constructor.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe CBUFRTablesDataProvider* CBUFRTablesDataProvider_CBUFRTablesDataProvider(CBUFRTablesDataProvider* _this)
        {
            // Only the base provider is initialised; no table-specific state is kept here.
            CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)_this);
            return _this;
        }
    }
