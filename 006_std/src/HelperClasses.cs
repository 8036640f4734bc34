using System;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
	/// <summary>
	/// Copies the values of a specified number of pointers from a source memory
	/// block to a destination memory block.
	/// </summary>
	/// <param name="pDest">
	/// The destination array.
	/// </param>
	/// <param name="pSrc">
	/// The source array of memory to copy.
	/// </param>
	/// <param name="nElements">
	/// The number of array elements to be copied.
	/// </param>
	/// <remarks>
	/// A slightly more typesafe version of the standard memmove_s() function.
	/// </remarks>
	internal static void CopyPointers(void** pDest, void** pSrc, uint nElements)
	{
	  uint size= nElements* (uint)sizeof(void*);
	  // memmove_s handles overlapping blocks. Size is the element count times the pointer size: 3
	  // pointers on 64-bit give 24 bytes.
	  switch (memmove_s(pDest, size, pSrc, size))
	  {
	  case 0:
	  case 80:
		return;
	  case 12:
      AfxThrowMemoryException();
      return;
	  default:
	    AfxThrowInvalidArgException();
      return;
	  }
	}

	internal static void CopyInstructions(ATL.ThunkData.INSTRUCTION* pDest, ATL.ThunkData.INSTRUCTION* pSrc, uint nElements)
	{
	  uint size= nElements * (uint)sizeof(ATL.ThunkData.INSTRUCTION);
	  switch (memmove_s(pDest, size, pSrc, size))
	  {
	  case 0:
	  case 80:
		return;
	  case 12:
      AfxThrowMemoryException();
      return;
	  default:
        AfxThrowInvalidArgException();
      return;
	  }
	}
	/// <summary>
	/// Opens the communications device and attaches the window that receives its notifications.
	/// </summary>
	/// <param name="lpszDevice">
	/// [in] Pointer to the string buffer that contains the communications device name.
	/// </param>
	/// <param name="pwndDest">
	/// [in] Pointer to the window object that will receive the notification message.
	/// </param>
	/// <param name="nComMsg">
	/// [in] Message id to be sent to the pwndDest window.
	/// </param>
	/// <param name="lParam">
	/// lParam to send with the message.
	/// </param>
	/// <param name="dwInQueue">
	/// [in] Size of the communication internal receive queue buffer.
	/// </param>
	/// <param name="dwOutQueue">
	/// [in] Size of the communication internal transmit queue buffer.
	/// </param>
	/// <returns>
	/// The result of opening the device.
	/// </returns>
	internal static int CreateSerialPort(CSerialMFC* self, sbyte* lpszDevice,CWnd* pwndDest,uint nComMsg,int lParam,uint dwInQueue,uint dwOutQueue)
	{
	  return OpenSerialWnd((CSerialWnd*)self, lpszDevice, pwndDest ==null ? null : pwndDest->_hWnd, nComMsg, lParam, dwInQueue, dwOutQueue);
	}
	/// <summary>
	/// Destroys the serial window part of the object.
	/// </summary>
	internal static void DestroySerialWindow(CSerialMFC* self)
	{
    DestroySerialWnd((CSerialWnd*)self);
	}
	// Converts a pdu array of 8 bit bytes to a string of 7 bit characters and
	// returns the result of the conversion.
	internal static int UnpackSevenBitPdu(CPduConverter* self, byte* pdu, int pdulength, sbyte** ascii)
	{
	  // Output is at most 8 characters per 7 bytes plus one, so twice the length plus 10 is
	  // enough. For example, 7 bytes give 8 characters in a 24-byte buffer. With zero bytes the
	  // loop is skipped and an empty buffer is converted.
	  sbyte* pbuffer= (sbyte*)malloc((uint)(pdulength * 2 + 10));
	  int count= 0;
	  // take each 7 bytes of pdu data, split into 8 ascii bytes
	  int i= 0;
	  if (0 < pdulength)
	  {
		  do
		  {
		    // Every 7 input bytes carry 8 septets. Position 0 yields one character, positions 1 to
		    // 5 one each, and position 6 two.
		    int n= i % 7;
		    if (n == 0)
		    {
			    pbuffer[count]= (sbyte)(pdu[i] & 0x7f);
			    ++count;
	      }
        else
        {
          if (n == 6)
          {
            byte current= pdu[i];
            // This is the general rule with n = 6: six bits from the previous byte and the lowest
            // bit of this one. The second character is the top 7 bits left in this byte.
            byte septet= (byte)(pdu[i - 1] >> 2 | (current << 6) & 0xff);
			      pbuffer[count]= (sbyte)(septet & 0x7f);
            ++count;
			      pbuffer[count]= (sbyte)(current >> 1);
            ++count;
          }
          else
          {
			      // Joins the top 8-n bits of the previous byte with this byte moved up by n, kept
			      // to 7 bits. For n = 1 that is pdu[i-1] >> 7 plus pdu[i] << 1.
			      pbuffer[count]= (sbyte)(((pdu[i - 1] >> (8 - n) | pdu[i] << n) & 0xff) & 0x7f);
            ++count;
          }
        }
        ++i;
	    }
      while(i < pdulength);
	  }
	  int retVal= ConvertGsmToAscii(self, pbuffer, count, ascii);
	  // The buffer is freed before returning, so whatever ConvertGsmToAscii stores in *ascii has
	  // to live in separate memory.
	  free(pbuffer);
	  return retVal;
	}
	/// <summary>
	/// CSyncObject's Unlock with a release count: this base form releases nothing and always
	/// reports success.
	/// </summary>
	internal static int Unlock(CSyncObject* self, int lCount, int* lpPrevCount)
	{
    return 1;
	}

	/// <summary>
	/// Initializes the critical section object.
	/// </summary>
	internal static int InitializeLock(CCriticalSection* self)
	{
    // Only the out-of-memory structured exception becomes a 0 result; any other exception passes
    // through.
    try
    {
		  InitializeCriticalSection(&self->_sect);
		  return 1;
    }
    catch when (unchecked((int)0xc0000017) == Marshal.GetExceptionCode())
    {
      return 0; // out of memory
    }
	}

	internal static int Lock(CCriticalSection* self)
	{
    try
    {
		  // The same out-of-memory exception from entering is turned into an MFC memory exception.
		  EnterCriticalSection(&self->_sect);
    }
    catch when (unchecked((int)0xc0000017) == Marshal.GetExceptionCode())
    {
		  AfxThrowMemoryException();
    }
    return 1;
  }

	internal static int Lock(CCriticalSection* self,uint dwTimeout)
	{
	  // dwTimeout is ignored; this waits without limit, as Lock(self) does.
	  return Lock(self);
	}
	internal static int Unlock(CCriticalSection* self)
	{
	  // This must run on the thread that entered the section, once for each Lock.
	  LeaveCriticalSection(&self->_sect);
    return 1;
	}
	internal static void CreateMapping(CSharedMemory* self, int bReadOnly)
	{
	  // uint.MaxValue waits without a time limit.
	  WaitForSingleObject(self->_sect, uint.MaxValue);
	  self->_dwError= 0;
	  self->_bReadOnly= bReadOnly;
    uint pageProtection= bReadOnly == 1 ? 2u /* PAGE_READONLY */ : 4u /* PAGE_READWRITE */;
    uint viewAccess= bReadOnly == 1 ? 4u /* FILE_MAP_READ */ : 0xF001Fu /* FILE_MAP_ALL_ACCESS */;
    // A handle of -1 backs the mapping with the paging file. The high size word is 0, so the size
    // is limited to 32 bits.
    self->_hSharedMemory= CreateFileMappingA((void*)(-1), null, pageProtection,0,(uint)self->_dwLength, GetString(&self->_sName));
    // GetLastError is read right after the create call, before anything can overwrite it. An
    // existing object still comes with a valid handle, so mapping goes on. _bAlreadyExists is only
    // set here, never cleared.
    if(GetLastError() == 183u /* ERROR_ALREADY_EXISTS */)
    {
      self->_bAlreadyExists= 1;
    }
    void* mapping= self->_hSharedMemory;
    if(mapping == null)
    {
      self->_dwError= (int)GetLastError();
    }
    else
    {
      void* view= MapViewOfFile(mapping, viewAccess, 0,0,(uint)self->_dwLength);
      self->_lpBase= view;
      if(view == null)
      {
        // The error is saved before CloseHandle, which could replace it.
        self->_dwError= (int)GetLastError();
        CloseHandle(self->_hSharedMemory);
        // The closed state is -1, so CloseMapping doesn't close the handle a second time.
        self->_hSharedMemory= (void*)(-1);
      }
      else
      {
        self->_bInitialized= 1;
      }
    }
	  ReleaseMutex(self->_sect);
  }

	internal static void OpenMapping(CSharedMemory* self, int bReadOnly)
	{
	  WaitForSingleObject(self->_sect, uint.MaxValue);
	  self->_dwError= 0;
	  self->_bReadOnly= bReadOnly;
    // The same FILE_MAP value serves as the access for opening the object and for mapping the
    // view. Only exactly 1 selects read-only; any other value asks for full access.
    uint access= bReadOnly == 1 ? 4u /* FILE_MAP_READ */ : 0xF001Fu /* FILE_MAP_ALL_ACCESS */;
    void* mapping= OpenFileMappingA(access, 0, GetString(&self->_sName));
    self->_hSharedMemory= mapping;
    if(mapping == null)
	  {
      self->_dwError= (int)GetLastError();
    }
    else
    {
      void* view= MapViewOfFile(mapping, access, 0, 0,(uint)self->_dwLength);
      self->_lpBase= view;
      if(view == null)
      {
        self->_dwError= (int)GetLastError();
        CloseHandle(self->_hSharedMemory);
        self->_hSharedMemory= (void*)(-1);
      }
      else
      {
        self->_bInitialized= 1;
      }
    }
	  ReleaseMutex(self->_sect);
  }

	internal static void CloseMapping(CSharedMemory* self)
	{
	  WaitForSingleObject(self->_sect, uint.MaxValue);
    self->_dwError= 0;
    void* view= self->_lpBase;
    if(view != null)
    {
      // Passing 0 flushes the whole view before it is unmapped.
      FlushViewOfFile(view, 0);
      if(UnmapViewOfFile(self->_lpBase) == 0)
      {
        self->_dwError= (int)GetLastError();
      }
      // _lpBase is cleared even when unmapping fails; the failure is kept only in _dwError.
      self->_lpBase= null;
    }
    void* mapping= self->_hSharedMemory;
    // The closed state of this handle is -1, not null.
    if(mapping != (void*)(-1))
    {
      CloseHandle(mapping);
      self->_hSharedMemory= (void*)(-1);
    }
	  ReleaseMutex(self->_sect);
  }

	internal static void SetCallSign(CShip* self, ATL.CStringT* sCallSign)
	{
   CopyStringHandle(&self->_sCallSign, sCallSign);
	}
	internal static HINSTANCE__* LoadModule(CDllIsolationWrapperBase* self)
	{
    if(self->_hModule == null)
    {
		  // A module already in the process is used as found, without loading it again.
		  HINSTANCE__* h= GetModuleHandleA(GetString(&self->_sModuleName));
      self->_hModule= h;
		  if (h == null)
		  {
        HINSTANCE__* hModule= LoadLibraryA(GetString(&self->_sModuleName));
        self->_hModule= hModule;
			  // _bLoadedDLL is written only when LoadLibraryA was tried. A failed load leaves
			  // _hModule null, so the next call tries again.
			  self->_bLoadedDLL = (sbyte)(hModule == null ? 0 : 1);
		  }
    }
    return self->_hModule;
	}

	internal static int BlitFrom(CDC* self, int x,int y,int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, uint dwRop)
	{
    HDC__* hsrc = pSrcDC != null ? pSrcDC->_hDC : null;
		return BitBlt(self->_hDC, x,y,nWidth, nHeight, hsrc, xSrc, ySrc, dwRop);
	}

  internal static void* 
  GetNotSupportedPointer
  (
    HWND__* hWnd, 
    char* text
  )
  {
    return null;
  }

  internal static int 
  QueryNotImplemented
  (
    void* self
  )
  {
	  return unchecked((int)0x80004005);
  }

	internal static int GetNotImplementedRange(void* self,HDC__* hdc,int x,int y,tagRECT* first,tagRECT* second)
  {
	  return unchecked((int)0x80004005);
  }

	internal static int NotImplementedStatus(void* self, int first, int second, int third, uint* result)
  {
	  return unchecked((int)0x80004005);
  }

	internal static int GetDefaultZero()
  {
	  return 0;
  }

	internal static int GetDefaultZeroAlt()
  {
	  return 0;
  }

  internal static AFX_MSGMAP* GetMessageMap(CXGroupBox* self)
  {
    return GetThisGroupBoxMessageMap();
  }
  
  internal static void LayoutTextAndIcon(CXGroupBox* self, CDC* pDC, CRect* rectText, CRect* rectIcon)
	{
		// Text type 2 draws the text first and the icon after it; any other type draws the icon
		// first.
		if (self->_dwTextType == 2)
		{
			// If not a flat border, then offset inward.
			if (self->_bHasBorder == 0 || self->_bSoften != 0)
			{
				rectText->_left += 3;
			}

			int textRight = DrawGroupText(self, pDC, rectText);
			rectIcon->_left = textRight;

			// Shift the icon over by the spacing after the shown text.
			if (self->_bShowIcon != 0)
			{
				// Text ending at 80 with _nSpacing 4 puts the icon at 84. This gap depends on
				// _bShowIcon, while the icon-first branch tests _hIcon.
				rectIcon->_left= self->_nSpacing + textRight;
			}
			DrawGroupIcon(self, pDC, rectIcon);
		}
		else
		{
		// If not a flat border, then offset inward.
			if (self->_bHasBorder == 0 || self->_bSoften != 0)
			{
				rectIcon->_left += 3;
			}
			// Fixing the right edge makes DrawGroupIcon return left plus _sizeIcon._cx, so left 3
			// and width 16 give 19. Without an icon it returns the left edge and no spacing is
			// added.
			rectIcon->_right= self->_sizeIcon._cx + rectIcon->_left;
			int iconRight= DrawGroupIcon(self, pDC, rectIcon);
			rectText->_left= iconRight;
			if (self->_hIcon != null)
			{
				rectText->_left= self->_nSpacing + iconRight;
			}
			DrawGroupText(self, pDC, rectText);
		}
	}

	internal static int DrawGroupIcon(CXGroupBox* self, CDC* pDC, CRect* rect)
	{
    int rectLeft = rect->_left;

		// Display the icon if there should be one.
		HICON__* hIcon = self->_hIcon;
    if(hIcon != null)
    {
			// If disabled, offer up a ghosted icon.
			if (IsWndEnabled((CWnd*)self) == 0 && self->_bGrayIcon != 0)
			{
				// See if we've already created one
				if (self->_hGhostedIcon == null)
				{
					// before doing it.
					self->_hGhostedIcon = CreateGhostedIcon(self, self->_hIcon);
				}
				hIcon = self->_hGhostedIcon;
			}

		int sizeCx = self->_sizeIcon._cx;
		// The icon is drawn square, with _sizeIcon._cx used as both width and height.
		DrawIconEx(pDC->_hDC, rect->_left, rect->_top, hIcon, sizeCx, sizeCx, 0, null, 3 /* DI_NORMAL */);

		// Return the location of the text.
		rectLeft = rect->_right;
		}

		return rectLeft;
	}

	internal static int OnEraseBkgnd(CXGroupBox* self, CDC* pDC)
	{
    return 1;
  }

	internal static CFont* GetWindowFont(CXGroupBox* self)
	{
		// Use the group box's window font first.
		CFont* pFont = FontFromHandle(SendMessageA(self->_hWnd, 0x0031 /* WM_GETFONT */, 0, 0));

		// Try using the font from the parent window then.
		if (pFont == null)
		{
			CWnd* pWndParent = WindowFromHandle(GetParent(self->_hWnd));
			if ((pWndParent != null) && (IsWindow(pWndParent->_hWnd) != 0))
			{
				// Use parent's font instead, a stock font will be used as
				// the fall-back if parent's font is NULL as well.
				pFont = FontFromHandle(SendMessageA(pWndParent->_hWnd, 0x0031 /* WM_GETFONT */, 0, 0));
			}

			// If we don't have a font by now, use a stock font.
			if (pFont == null)
			{
				HFONT__* hFont;
				// Try the GUI font first, then the system font and finally
				// the ANSI variable font.
				hFont = (HFONT__*)GetStockObject(17);
				// Each stock font is tried only if the one before returned null. If all fail, the
				// result is null.
				if (hFont == null)
				{
					hFont = (HFONT__*)GetStockObject(13);

					if (hFont == null)
					{
						hFont = (HFONT__*)GetStockObject(12);
					}

					// Use the stock font if one was found.
					if (hFont != null)
					{
						pFont = FontFromHandle(hFont);
					}
				}
				else
				{
					// GUI font available, use it.
          pFont = FontFromHandle(hFont);
				}
			}
		}
    return pFont;
	}

	/// <summary>
	/// Placement form of operator delete; it releases nothing.
	/// </summary>
	internal static void delete(void* memory, void* place)
	{
	}

	internal static CIniFile.section* GetSectionAt(std.SectionVector* self, uint _Pos)
	{
	  // _Pos must be below the count; a _Pos equal to the count already fails.
	  if (_Pos >= (uint)(self->_Mypair._Mylast - self->_Mypair._Myfirst))
	  {
		  _invalid_parameter_noinfo();
	  }
	  return self->_Mypair._Myfirst + _Pos;
	}
	internal static void FreeEntryBuffer(std.EntryBufferHolder* self)
	{
	  delete(self->_Myptr);
	}
	internal static void FreeSectionBuffer(std.SectionBufferHolder* self)
	{
	  delete(self->_Myptr);
	}
	/// <summary>
	/// Resets the vector to empty and allocates room for _Capacity entries. Returns false
	/// when no room is requested.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryReserveEntries
	(
		// [in, out] the vector to reset and allocate
	  std.EntryVector* self,
		// [in] the number of entries to reserve memory for.
	  uint _Capacity
	)
	{
		// First the vector is reset to empty.
		self->_Mypair._Myfirst= null;
		self->_Mypair._Mylast= null;
		self->_Mypair._Myend= null;
		// If the capacity is zero then return false.
		if (_Capacity == 0)
		{
			return false;
		}
		// If the capacity exceeds the maximum size, report a length error.
		if (153391689u < _Capacity)
		{
			ThrowVectorTooLong();
		}
	  // Storage held before the reset is dropped without being freed, so callers release it first,
	  // as AssignEntries does. Because the pointers are already null, a throw from the length
	  // check or the allocation leaves an empty vector.
	  std.basic_string* p= AllocateEntries((std.StringAllocator*)&self->_Mypair, _Capacity);
	  self->_Mypair._Myfirst= p;
	  self->_Mypair._Mylast= p;
	  self->_Mypair._Myend = p + _Capacity;
		return true;
	}
	/// <summary>
	/// Destroys each entry in the given range.
	/// </summary>
	internal static void DestroyEntryRange
	(
		// [in] the vector that owns the entries
	  std.EntryVector* self,
		// [in] the first entry to destroy
	  std.basic_string* _First,
		// [in] the end of the range
		std.basic_string* _Last
	)
	{
	  // The range is half-open: _Last itself is not destroyed, and an empty range does nothing.
	  if (_First != _Last)
	  {
      std.basic_string* p;
      p= _First; 
      do
      {
        DestroyElement(p);
        p= & p[1];
      }while (p != _Last);
	  }
  }

	internal static void ClearEntries(std.EntryVector* self)
	{
	  std.basic_string* first= self->_Mypair._Myfirst;
	  if (first != null)
	  {
		  std.basic_string* last= self->_Mypair._Mylast;
      std.basic_string* p;
      p= first;
		  if (p != last)
      {
        do
        {
          DestroyElement(p);
          p= & p[1];
        }while (p != last);
      }
      delete(self->_Mypair._Myfirst);
    }
	  self->_Mypair._Myfirst= null;
	  self->_Mypair._Mylast= null;
	  self->_Mypair._Myend= null;
  }

	/// <summary>
	/// Resets the vector to empty and allocates room for _Capacity sections.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryReserveSections(std.SectionVector* self, uint _Capacity)
	{
	  // The same rule as TryReserveEntries applies: earlier storage must already be released, and
	  // a throw below leaves the vector empty.
	  self->_Mypair._Myfirst= null;
 	  self->_Mypair._Mylast= null;
	  self->_Mypair._Myend= null;

		if (_Capacity == 0)
		{
			return false;
		}
	  if (59652323u < _Capacity)
	  {
		  ThrowVectorTooLong();
	  }
  
	  CIniFile.section* p= AllocateSections((std.SectionAllocator*)&self->_Mypair,_Capacity);
	  self->_Mypair._Myfirst= p;
    self->_Mypair._Mylast= p;
    self->_Mypair._Myend = p + _Capacity;
		return true;
  }
	internal static void DestroySectionRange(std.SectionVector* self, CIniFile.section* _First, CIniFile.section* _Last)
	{
	  if (_First != _Last)
	  {
      CIniFile.section* p;
      p= _First;
      do
      {
        DestroySection(p);
        p= &p[1];
      }while (p != _Last);
	  }
  }
	internal static void ClearSections(std.SectionVector* self)
	{
	  CIniFile.section* first= self->_Mypair._Myfirst;
	  if (first != null)
	  {
		  CIniFile.section* last= self->_Mypair._Mylast;
      CIniFile.section* p;
      p= first;
		  if (p != last)
      {
        do
        {
          DestroySection(p);
          p= & p[1];
        }while (p != last);
      }
      delete(self->_Mypair._Myfirst);
    }
	  self->_Mypair._Myfirst= null;
	  self->_Mypair._Mylast= null;
	  self->_Mypair._Myend= null;
  }

	internal static std.EntryIterator* GetBeginIterator(std.EntryVector* self, std.EntryIterator* result)
	{
    std.basic_string* value= self->_Mypair._Myfirst;
    result->_Mycont= null;
		if (!(value <= self->_Mypair._Mylast))
		{
			_invalid_parameter_noinfo();
		}
		result->_Mycont= self->_Myproxy;
		result->_Ptr= value;
		return result;
	}

	internal static std.EntryIterator* GetEndIterator(std.EntryVector* self,std.EntryIterator* result)
	{
    std.basic_string* value= self->_Mypair._Mylast;
    result->_Mycont= null;
		if (!(self->_Mypair._Myfirst <= value))
		{
			_invalid_parameter_noinfo();
		}
    result->_Mycont= self->_Myproxy;
    result->_Ptr= value;
		return result;
	}

	internal static void DeallocateEntry(std.StringAllocator* self, std.basic_string* _Ptr, uint count)
	{
	  delete(_Ptr);
  }
	internal static void DeallocateSection(std.SectionAllocator* self, CIniFile.section* _Ptr,uint count)
	{
	  delete(_Ptr);
  }
	internal static std.basic_string* CopyEntriesForward(std.basic_string* _First,std.basic_string* _Last,std.basic_string* _Dest)
	{
		// The returned end is computed before copying: 3 entries copied to _Dest return _Dest + 3.
		// Copying front to back is only correct when the destination does not start inside the
		// source after _First.
		std.basic_string* result= _Dest + (_Last - _First);
    std.basic_string* i= _First;
    if (_First != _Last)
    {
      std.basic_string* d= _Dest;
      do
      {
        CopyElement(d, i);
        d= & d[1];
        i= & i[1];
      }while (i != _Last);
	  }
    return result;
  }
	internal static std.basic_string* CopyEntriesBackward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
	{
	  // Here _Dest is the end of the destination and entries are copied from the back. This keeps
	  // overlapping ranges correct when the destination lies after the source. Copying 3 entries
	  // to end D returns D - 3.
	  std.basic_string* result = _Dest - (_Last - _First);
    std.basic_string* i= _Last;
    if (_First != _Last)
	  {
		  std.basic_string* d= _Dest;
		  do
      {
        i= &i[-1];
        d= &d[-1];
        MoveElement(d, i);
      }while (i != _First);
	  }
	  return result;
  }
	internal static std.EntryVector* AssignEntries(std.EntryVector* self, std.EntryVector* _Right)
	{
    if (self != _Right)
    {
      std.basic_string* rightFirst= _Right->_Mypair._Myfirst;
      std.basic_string* rightLast= _Right->_Mypair._Mylast;
      uint size = (uint)(rightLast - rightFirst);
      if (size == 0)
      {
		    EraseEntries(self);
      }
      else
      {
        std.basic_string* myFirst = self->_Mypair._Myfirst;
        std.basic_string* myLast = self->_Mypair._Mylast;
        uint mySize = (uint)(myLast - myFirst);
        if (size <= mySize)
        {
          // For a shrink or equal size, entries are assigned over the front and the leftover tail
          // up to the old _Mylast is destroyed.
          std.basic_string* newLast = CopyEntriesForward(rightFirst, rightLast, myFirst);
          std.basic_string* oldLast = self->_Mypair._Mylast;
          std.basic_string* p= newLast;
          if (p != oldLast)
			    {
					  do
					  {
              DestroyElement(p);
              p = &p[1];
					  }while (p != oldLast);
          }
          self->_Mypair._Mylast = self->_Mypair._Myfirst + (_Right->_Mypair._Mylast - _Right->_Mypair._Myfirst);
        }
        else
        {
          uint capacity;
          // An unallocated vector counts as capacity 0, so no pointer difference is taken from
          // null.
          if (myFirst == null)
          {
            capacity = 0;
          }
          else
          {
            capacity = (uint)(self->_Mypair._Myend - myFirst);
          }
          if (size <= capacity)
          {
            // Capacity suffices here. The first mySize entries are assigned over live objects, and
            // the rest are copy-constructed after _Mylast. With 2 live entries, capacity 4 and 3
            // to copy, 2 are assigned and 1 is constructed.
            std.basic_string* source = _Right->_Mypair._Myfirst;
            std.basic_string* middle = source + mySize;
            CopyEntriesForward(source, middle, myFirst);
            self->_Mypair._Mylast = CopyConstructEntries(self, middle, _Right->_Mypair._Mylast, self->_Mypair._Mylast);
          }
          else
          {
            if (myFirst != null)
            {
              std.basic_string* entry = myFirst;
			        if (entry != myLast)
              {
				        do
				        {
					        DestroyElement(entry);
					        entry = &entry[1];
				        }while (entry != myLast);
              }
			        // Everything is destroyed and freed before reserving. If the reservation
			        // throws, the pointers are already null, so the vector is left empty.
			        delete(self->_Mypair._Myfirst);
            }
            uint newSize= (uint)(_Right->_Mypair._Mylast - _Right->_Mypair._Myfirst);
            if (TryReserveEntries(self, newSize))
            {
              self->_Mypair._Mylast = CopyConstructEntries(self, _Right->_Mypair._Myfirst, _Right->_Mypair._Mylast, self->_Mypair._Myfirst);
            }
          }
        }
      }
    }
    return self;
  }

	internal static void ConstructEntryAt(std.StringAllocator* self, std.basic_string* _Ptr, std.basic_string* _Val)
	{
		bool constructed= false;
    try
    {
		  if (_Ptr != null)
		  {
		    ConstructStdString(_Ptr, _Val);
		  }
		  constructed= true;
    }
    finally
    {
		  if (!constructed)
		  {
		    // This runs only when ConstructStdString throws. The placement delete releases nothing, so
		    // the storage stays with the caller.
		    delete(_Ptr, _Ptr);
		  }
    }
  }

	internal static CIniFile.section* CopySectionsForward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest,std.forward_iterator_tag iteratorTag,std._Nonscalar_ptr_iterator_tag pointerTag,std._Range_checked_iterator_tag checkedTag)
	{
	  if (_First != _Last)
    {
		  do
      {
        // A section is handled as three EntryVector values laid out back to back and assigned in
        // turn. A change to the layout of CIniFile.section has to be mirrored here and in
        // CopySectionsBackward.
        std.EntryVector* dest= (std.EntryVector*)_Dest;
        std.EntryVector* source= (std.EntryVector*)_First;
        AssignEntries(dest, source);
        AssignEntries(&dest[1], &source[1]);
        AssignEntries(&dest[2], &source[2]);
		    _Dest= &_Dest[1];
		    _First= &_First[1];
      }while (_First != _Last);
	  }
	  return _Dest;
	}
	internal static CIniFile.section* CopySectionsBackward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest,std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
	{
	  if (_First != _Last)
    {
		  do
      {
        _Last = &_Last[-1];
		    _Dest = &_Dest[-1];
        std.EntryVector* dest= (std.EntryVector*)_Dest;
        std.EntryVector* source= (std.EntryVector*)_Last;
        AssignEntries(dest, source);
        AssignEntries(&dest[1], &source[1]);
        AssignEntries(&dest[2], &source[2]);
		  }while (_Last != _First);
	  }
	  return _Dest;
	}
	internal static CObject* CreateStatusBar()
	{
    // The 168 bytes must cover the whole CSeasStatusBar that ConstructStatusBar builds, so this
    // has to grow with the class.
    CSeasStatusBar* obj = (CSeasStatusBar*)@new(168u);
		bool constructed= false;
    CSeasStatusBar* value;
    try
    {
		  if (obj != null)
		  {
			  // Allocation succeeded.
			  value= ConstructStatusBar(obj);
			}
		  else
			{
			  // Allocation failed.
			  value= null;
		  }
		  constructed= true;
    }
    finally
    {
			if (!constructed)
			{
				// Release the memory when construction throws.
        ___CxxCallUnwindDelDtor((delegate*<void*, void>)&delete, obj);
			}
    }
    return (CObject*)value;
  }
	internal static CRuntimeClass* GetStatusBarBaseClass()
	{
	  return StatusBarRuntimeClass();
	}
	internal static AFX_MSGMAP* GetStatusBarMessageMap(CSeasStatusBar* self)
	{
	  return GetThisStatusBarMessageMap();
	}
	internal static HICON__* LoadIconFromResource(CWinApp* self, uint nIDResource)
	{
		// Only the low 16 bits of the id are kept. Type 14 is the group-icon resource type that
		// icons are stored under.
		ushort lpIconName = (ushort)nIDResource;
		return LoadIconA(AfxFindResourceHandle(lpIconName,14),lpIconName);
	}

	internal static ATL.COleDateTimeSpan* 
	SubtractDateTimes(
	  ATL.COleDateTime* self, 
	  ATL.COleDateTimeSpan* result, 
	  ATL.COleDateTime* date
	  )
	{
	  double dt= self->_dt;
	  double left;
	  if (dt >= 0)
	  {
		  left = dt;
	  }
	  else
	  {
		  double whole = ceil(dt);
		  // Negative OLE dates keep a positive time-of-day fraction, so they are turned into a
		  // linear day count first: -1.25 gives ceil -1, then -1 - (-0.25) = -0.75.
		  left = whole - (dt - whole);
	  }
	  double dtSrc = date->_dt;
	  double right;
	  if (dtSrc >= 0)
	  {
		  right = dtSrc;
  	}
	  else
	  {
		  double srcWhole = ceil(dtSrc);
		  right = srcWhole - (dtSrc - srcWhole);
	  }
	  double span= left - right;
	  result->_span= span;
	  result->_status = 0;
	  // The span is stored even when out of range; only _status is set to 1, marking it invalid.
	  if (span < -3615897.0 || span > 3615897.0)
	  {
		  result->_status= 1;
	  }
	  return result;
	}

	internal static void
	CustomizeMenu
	(
	  CSystemTray* self,
	  CMenu* menu
	)
	{
	}
	internal static CRuntimeClass* GetSystemTrayBaseClass()
	{
	  return WndRuntimeClass();
	}
	internal static int AddIcon(CSystemTray* self)
	{
		// The icon is removed first so that NIM_ADD does not fail on an icon that is already
		// there.
		if (self->_bRemoved == 0)
		{
			RemoveIcon(self);
		}

		if (self->_bTrayIcon != 0)
		{
			self->_NotifyIconData.uFlags = 0x7;// NIF_MESSAGE| NIF_ICON| NIF_TIP
			if (Shell_NotifyIconA(0 /* NIM_ADD */, &self->_NotifyIconData) == 0)
			{
				// On failure _bRemoved keeps what RemoveIcon left, and the result reports the
				// icon as not shown.
				self->_hrLastError = 1;
			}
			else
			{
				self->_bHidden = 0;
				self->_bRemoved = 0;
			}
		}
		return self->_bRemoved == 0 ? 1 : 0;
	}

	internal static int RemoveIcon(CSystemTray* self)
	{
		self->_hrLastError = 0;
		if (self->_bTrayIcon != 0 && self->_bRemoved == 0)
		{
			self->_NotifyIconData.uFlags = 0;
			if (Shell_NotifyIconA(2 /* NIM_DELETE */, &self->_NotifyIconData) != 0)
			{
				self->_bHidden = 1;
				self->_bRemoved = 1;
			}
			return self->_bRemoved == 1 ? 1 : 0;
		}
		else
		{
			return 1;
		}
	}
	
	internal static int ShowIcon(CSystemTray* self)
	{
		if (self->_bRemoved != 0)
		{
			return AddIcon(self);
		}
		if (self->_bHidden == 0)
		{
			return 1;
		}
		// When the icon is hidden but not removed, it is shown again by clearing NIS_HIDDEN rather
		// than being added anew.
		if (self->_bUseIconState != 0)
		{
			// Show the icon again by clearing its hidden state.
			self->_NotifyIconData.uFlags = 0x8; // NIF_STATE
			self->_NotifyIconData.dwState = 0;
			self->_NotifyIconData.dwStateMask = 1; // NIS_HIDDEN
			// The NIM_MODIFY result is not checked. _bHidden is cleared regardless, so this
			// branch returns 1.
			Shell_NotifyIconA(1 /* NIM_MODIFY */, &self->_NotifyIconData);
			self->_bHidden = 0;
		}
		else
		{
			AddIcon(self);
		}

		return self->_bHidden == 0 ? 1 : 0;
	}
	
	internal static int StopAnimation(CSystemTray* self)
	{
		int nResult = 0;
		uint nID = self->_uTimer;
		if (nID != 0)
		{
			nResult = KillTimer(self->_hWnd, nID);
		}
		self->_uTimer = 0;
		HICON__* hIcon = self->_hSavedIcon;
		if (hIcon != null && self->_bTrayIcon != 0)
		{
			// Restore the saved icon.
			self->_NotifyIconData.uFlags = 0x2; // NIF_ICON
			self->_NotifyIconData.hIcon = hIcon;
			if (self->_bHidden == 0)
			{
				Shell_NotifyIconA(1 /* NIM_MODIFY */, &self->_NotifyIconData);
			}
		}
		// The saved icon is dropped either way, so a later call restores nothing. The result is 0
		// when no timer was running.
		self->_hSavedIcon = null;
		return nResult;
		
	}
}
