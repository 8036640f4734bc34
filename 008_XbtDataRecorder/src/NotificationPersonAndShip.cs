using System;

    /**
     * Classes stored here are used to support other classes.
     * Side classes.
     * */

    // !Class CNotification /////////////////////////////////////////////////////////////
    //
    //  Description: This class deals with the notifications retaled to SQLite DataBase.
    //
    /////////////////////////////////////////////////////////////////////////////
    unsafe partial class Module1
    {
        internal static unsafe int CNotification_getTableCellKeyID(CNotification* _this)
        {
            // Reads the integer stored 12 bytes into the native object; the offset must match the
            // unmanaged layout.
            return *(int*)((byte*)_this + 12);
        }

        internal static unsafe CNotification.ENotificationStatus CNotification_getNotificationStatus(CNotification* _this)
        {
            // The status is kept as a plain int at offset 16 and cast to the enum, so out-of-range
            // values pass through unchecked.
            return (CNotification.ENotificationStatus)(*(int*)((byte*)_this + 16));
        }

        internal static unsafe void CNotification_setNotificationStatus(CNotification* _this, CNotification.ENotificationStatus eStatus)
        {
            *(int*)((byte*)_this + 16) = (int)eStatus;
        }

        /// <summary>
        /// Returns the pointer unchanged; it exists so callers can take an address through a method
        /// call.
        /// </summary>
        internal static unsafe Color* Color_GetAddress(Color* pColor)
        {
            return pColor;
        }
    }


    /**
     * Class CPerson:
     * Description: This class deals with the tracking of the People related to SQLite DataBase such as current operator and supervisor.
     * */
    unsafe partial class Module1
    {
        /*
         *  Setter Method of Attribute Name
         * */
        internal static unsafe void CPerson_setName(CPerson* _this, ATL.CStringW* sName)
        {
            // Offsets 16, 20 and 24 hold the name, email and phone strings; CStringW assignment
            // copies the value.
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 16), sName);
        }

        /*
         *  Setter Method of Attribute Email
         * */
        internal static unsafe void CPerson_setEmail(CPerson* _this, ATL.CStringW* sEmail)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 20), sEmail);
        }

        /*
         *  Setter Method of Attribute Phone
         * */
        internal static unsafe void CPerson_setPhone(CPerson* _this, ATL.CStringW* sPhone)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 24), sPhone);
        }
    }

    /**
    * Class CShip
    * Description: This class deals with the SHIP related to SQLite DataBase.
    * */
    unsafe partial class Module1
    {
        /*
         *  Setter Method of Attribute Company Name
         * */
        internal static unsafe void CShip_setCompanyName(CShip* _this, ATL.CStringW* sCompanyName)
        {
            // Ship fields sit at fixed native offsets; changing the native class layout requires
            // updating every offset here.
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 12), sCompanyName);
        }

        /*
        *  Setter Method of Attribute SHIP NAME 
        * */
        internal static unsafe void CShip_setSHIPName(CShip* _this, ATL.CStringW* sName)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 16), sName);
        }

        /*
        *  Getter and Setter Methods of Attribute Has IMO Number
        * */
        internal static unsafe int CShip_getHasIMONumber(CShip* _this)
        {
            // The flag is an int, not a bool, to match the native field width.
            return *(int*)((byte*)_this + 20);
        }

        /// <summary>
        /// The value is read through the pointer, so it must not be null.
        /// </summary>
        internal static unsafe void CShip_setHasIMONumber(CShip* _this, int* bHasImoNumber)
        {
            *(int*)((byte*)_this + 20) = *bHasImoNumber;
        }

        /*
        *  Setter Method of Attribute IMO Number
        * */
        internal static unsafe void CShip_setIMONumber(CShip* _this, ATL.CStringW* sImoNumber)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 24), sImoNumber);
        }

        /*
        *  Setter Method of Attribute Call Sign
        * */
        internal static unsafe void CShip_setCallSign(CShip* _this, ATL.CStringW* sCallSign)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 28), sCallSign);
        }

        /*
        *  Setter Method of Attribute Maximumn Speed
        * */
        internal static unsafe void CShip_setMaximumSpeed(CShip* _this, ATL.CStringW* sMaximumSpeed)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 32), sMaximumSpeed);
        }

        /*
        *  Setter Method of Attribute Inmarsat-C Message Address
        * */
        internal static unsafe void CShip_setInmarsatNumber(CShip* _this, ATL.CStringW* sInmarsatNumber)
        {
            // The Inmarsat fields jump to offset 80, so the bytes between 36 and 80 belong to
            // other fields.
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 80), sInmarsatNumber);
        }

        /*
        *  Setter Method of Attribute Inmarsat Type
        * */
        internal static unsafe void CShip_setInmarsatEquipmentType(CShip* _this, ATL.CStringW* sInmarsatEquipmentType)
        {
            CopyStringHandle((ATL.CStringW*)((byte*)_this + 84), sInmarsatEquipmentType);
        }
    }

