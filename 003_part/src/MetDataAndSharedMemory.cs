/*
 * Provides low-level helpers that work on objects through fixed byte offsets. A CString vector
 * keeps its first, last and end-of-capacity pointers at offsets 12, 16 and 20. The allocate,
 * assign, copy, release and iterator routines all read and update that triple, and a vector of
 * such vectors uses the same triple with 24-byte elements. A named memory mapping is created or
 * opened, and later closed, under a mutex whose handle is stored in the object; these calls share
 * the handle, view and error fields. Further routines build or initialize application objects and
 * compute vapour pressure and rhumb-line distance.
 */
using ATL;

internal partial class Module1
{
	/// <summary>
	/// These are errno values that memmove_s can return, followed by Win32 protection, access and
	/// error codes used by the mapping routines.
	/// </summary>
	private const int ENOMEM = 12;
	private const int STRUNCATE = 80;
	private const uint ERROR_ALREADY_EXISTS = 183u;
	private const uint PAGE_READONLY = 2u;
	private const uint PAGE_READWRITE = 4u;
	private const uint FILE_MAP_READ = 4u;
	private const uint FILE_MAP_ALL_ACCESS = 983071u;

	/// <summary>
	/// Copies nElements pointers of 4 bytes each, so 3 elements move 12 bytes. The same size is
	/// passed as both the destination capacity and the count, and memmove_s allows the ranges to
	/// overlap. A result of 0 or STRUNCATE returns normally, ENOMEM raises a memory exception, and
	/// any other error raises an invalid-argument exception.
	/// </summary>
	internal static unsafe void CopyPointers(void** pDest, void** pSrc, uint nElements)
	{
		uint size = nElements * 4u;
		int err = memmove_s((void*)pDest, size, (void*)pSrc, size);
		if (err == 0 || err == STRUNCATE)
			return;
		if (err == ENOMEM)
			AfxThrowMemoryException();
		AfxThrowInvalidArgException();
	}

	/// <summary>
	/// Works like CopyPointers, but each INSTRUCTION element takes 8 bytes, so 5 elements move 40
	/// bytes.
	/// </summary>
	internal static unsafe void CopyInstructions(CAtlRegExp.INSTRUCTION* pDest, CAtlRegExp.INSTRUCTION* pSrc, uint nElements)
	{
		uint size = nElements * 8u;
		int err = memmove_s((void*)pDest, size, (void*)pSrc, size);
		if (err == 0 || err == STRUNCATE)
			return;
		if (err == ENOMEM)
			AfxThrowMemoryException();
		AfxThrowInvalidArgException();
	}

	/// <summary>
	/// Makes target hold copies of source's strings, reusing storage where it can. Assigning a
	/// vector to itself does nothing. If target already has at least as many elements, the strings
	/// are assigned in place and the surplus is destroyed: with 5 old and 3 new, slots 3 and 4 are
	/// destroyed and last becomes first plus 12 bytes. If the new count fits the capacity, the
	/// overlap is assigned and the rest is constructed past the old last. Otherwise the old buffer
	/// is destroyed and freed, and an exact-size buffer is allocated.
	/// </summary>
	internal static unsafe std.CStringVector* AssignCStringVector(std.CStringVector* target, std.CStringVector* source)
	{
		if (target != source)
		{
			CString* sourceFirst = *(CString**)((byte*)source + 12);
			CString* sourceLast = *(CString**)((byte*)source + 16);
			// Elements are 4-byte handles, so a byte difference shifted right by 2 gives the
			// element count.
			int newSize = (int)(((nint)sourceLast - (nint)sourceFirst) >> 2);
			if (newSize == 0)
			{
				ClearVector(target);
			}
			else
			{
				CString* oldFirst = *(CString**)((byte*)target + 12);
				CString* oldLast = *(CString**)((byte*)target + 16);
				int oldSize = (int)(((nint)oldLast - (nint)oldFirst) >> 2);
				if ((uint)newSize <= (uint)oldSize)
				{
					CString* newLast = AssignRange(sourceFirst, sourceLast, oldFirst);
					CString* currentLast = *(CString**)((byte*)target + 16);
					for (CString* p = newLast; p != currentLast; p = (CString*)((byte*)p + 4))
					{
						DestroyStringHandle(p);
					}
					*(CString**)((byte*)target + 16) = (CString*)((byte*)*(CString**)((byte*)target + 12) + newSize * 4);
				}
				else
				{
					int capacity;
					if (oldFirst == null)
						capacity = 0;
					else
						capacity = (int)(((nint)(*(CString**)((byte*)target + 20)) - (nint)oldFirst) >> 2);

					if ((uint)newSize <= (uint)capacity)
					{
						CString* middle = (CString*)((byte*)sourceFirst + oldSize * 4);
						AssignRange(sourceFirst, middle, oldFirst);
						*(CString**)((byte*)target + 16) = UninitializedCopy(target, middle, sourceLast, oldLast);
					}
					else
					{
						if (oldFirst != null)
						{
							for (CString* p = oldFirst; p != oldLast; p = (CString*)((byte*)p + 4))
							{
								DestroyStringHandle(p);
							}
							// The buffer is freed before the new allocation. AllocateVectorBuffer
							// nulls all three pointers first, so if allocation throws, target is
							// left empty rather than pointing at freed memory.
							delete(*(void**)((byte*)target + 12));
						}
						if (AllocateVectorBuffer(target, (uint)newSize))
						{
							*(CString**)((byte*)target + 16) = UninitializedCopy(target, sourceFirst, sourceLast, *(CString**)((byte*)target + 12));
						}
					}
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Frees the block whose address is stored in the holder's first word; the holder's own storage
	/// is not freed.
	/// </summary>
	internal static unsafe void FreePointerHolder(std.PointerHolder* holder)
	{
		delete(*(void**)holder);
	}

	/// <summary>
	/// Fills an iterator whose first word is copied from the vector's first word and whose second
	/// word points at the first element. Reports an invalid parameter if first lies past last.
	/// </summary>
	internal static unsafe std.BufferIterator* GetBeginIterator(std.CStringVector* vector, std.BufferIterator* iterator)
	{
		CString* first = *(CString**)((byte*)vector + 12);
		*(int*)iterator = 0;
		if ((nuint)first > (nuint)(*(CString**)((byte*)vector + 16)))
			_invalid_parameter_noinfo();
		*(int*)iterator = *(int*)vector;
		*(CString**)((byte*)iterator + 4) = first;
		return iterator;
	}

	/// <summary>
	/// Builds the end iterator in the same way, with the element pointer set to last.
	/// </summary>
	internal static unsafe std.BufferIterator* GetEndIterator(std.CStringVector* vector, std.BufferIterator* iterator)
	{
		CString* last = *(CString**)((byte*)vector + 16);
		*(int*)iterator = 0;
		if ((nuint)(*(CString**)((byte*)vector + 12)) > (nuint)last)
			_invalid_parameter_noinfo();
		*(int*)iterator = *(int*)vector;
		*(CString**)((byte*)iterator + 4) = last;
		return iterator;
	}

	/// <summary>
	/// The caller must already have freed any existing buffer, because the three pointers are
	/// overwritten without being released. A capacity of 0 leaves the vector empty and returns
	/// false. The limit of 1073741823 keeps capacity times 4 within 32 bits, since 1073741823 × 4 =
	/// 4294967292. On success, first and last both point at the new buffer and end points
	/// capacity×4 bytes further on.
	/// </summary>
	internal static unsafe bool AllocateVectorBuffer(std.CStringVector* vector, uint capacity)
	{
		*(CString**)((byte*)vector + 12) = null;
		*(CString**)((byte*)vector + 16) = null;
		*(CString**)((byte*)vector + 20) = null;
		if (capacity == 0u)
			return false;
		if (1073741823u < capacity)
			ThrowVectorTooLong();
		CString* buffer = (CString*)@new(capacity * 4u);
		*(CString**)((byte*)vector + 12) = buffer;
		*(CString**)((byte*)vector + 16) = buffer;
		*(CString**)((byte*)vector + 20) = (CString*)((byte*)buffer + (int)capacity * 4);
		return true;
	}

	/// <summary>
	/// Destroys each string in the range from first to last, frees the buffer, and nulls the
	/// triple. A vector that was never allocated, with first null, is simply re-nulled.
	/// </summary>
	internal static unsafe void ReleaseVectorBuffer(std.CStringVector* vector)
	{
		CString* first = *(CString**)((byte*)vector + 12);
		if (first != null)
		{
			CString* last = *(CString**)((byte*)vector + 16);
			for (CString* p = first; p != last; p = (CString*)((byte*)p + 4))
			{
				DestroyStringHandle(p);
			}
			delete(*(void**)((byte*)vector + 12));
		}
		*(CString**)((byte*)vector + 12) = null;
		*(CString**)((byte*)vector + 16) = null;
		*(CString**)((byte*)vector + 20) = null;
	}

	/// <summary>
	/// Assigns each element from the range first to last onto the matching slot at dest, going from
	/// low addresses to high. Returns the slot just past the last one written; for 3 elements that
	/// is dest plus 12 bytes.
	/// </summary>
	internal static unsafe CString* AssignRange(CString* first, CString* last, CString* dest)
	{
		CString* result = (CString*)((byte*)dest + (((nint)last - (nint)first) >> 2) * 4);
		nint offset = (nint)dest - (nint)first;
		for (CString* p = first; p != last; p = (CString*)((byte*)p + 4))
		{
			CopyStringHandle((CString*)((nint)p + offset), p);
		}
		return result;
	}

	/// <summary>
	/// Constructs a copy of value in the raw slot at ptr, and does nothing for a null ptr. If
	/// construction throws, the finally block still sees constructed as false and calls the
	/// two-argument delete on ptr before the exception propagates.
	/// </summary>
	internal static unsafe void ConstructAt(std.CStringAllocator* allocator, CString* ptr, CString* value)
	{
		bool constructed = false;
		try
		{
			if (ptr != null)
				ConstructStringHandle(ptr, value);
			constructed = true;
		}
		finally
		{
			if (!constructed)
				delete((void*)ptr, (void*)ptr);
		}
	}

	/// <summary>
	/// The mutex handle at offset 48 is waited on with no timeout, so create, open and close never
	/// overlap for the same object. Offset 40 is cleared and then receives any GetLastError value.
	/// Only a bReadOnly value of exactly 1 selects read-only protection; any other value maps
	/// read-write. A file handle of -1 makes Windows back the section with the paging file, sized
	/// by the int at offset 20 and named by the string at offset 28.
	/// </summary>
	internal static unsafe void CreateSharedMapping(CSharedMemory* memory, int bReadOnly)
	{
		WaitForSingleObject(*(void**)((byte*)memory + 48), uint.MaxValue);
		*(int*)((byte*)memory + 40) = 0;
		*(int*)((byte*)memory + 24) = bReadOnly;
		uint protect = bReadOnly != 1 ? PAGE_READWRITE : PAGE_READONLY;
		*(void**)((byte*)memory + 12) = CreateFileMappingA((void*)(-1), null, protect, 0u, (uint)(*(int*)((byte*)memory + 20)), GetString((CString*)((byte*)memory + 28)));
		// GetLastError is checked right after CreateFileMappingA, because a successful call on an
		// existing name still returns a handle. Here, offset 32 is only ever set to 1, never
		// reset.
		if (GetLastError() == ERROR_ALREADY_EXISTS)
			*(int*)((byte*)memory + 32) = 1;

		void* handle = *(void**)((byte*)memory + 12);
		if (handle == null)
		{
			*(int*)((byte*)memory + 40) = (int)GetLastError();
		}
		else
		{
			uint access = bReadOnly != 1 ? FILE_MAP_ALL_ACCESS : FILE_MAP_READ;
			void* view = MapViewOfFile(handle, access, 0u, 0u, (uint)(*(int*)((byte*)memory + 20)));
			*(void**)((byte*)memory + 16) = view;
			if (view == null)
			{
				*(int*)((byte*)memory + 40) = (int)GetLastError();
				CloseHandle(*(void**)((byte*)memory + 12));
				// Marked closed (-1), so CloseSharedMapping doesn't close the handle a second time.
				*(void**)((byte*)memory + 12) = (void*)(-1);
			}
			else
			{
				*(int*)((byte*)memory + 36) = 1;
			}
		}
		// The mutex is released on every path, whether the mapping or view succeeded or failed.
		ReleaseMutex(*(void**)((byte*)memory + 48));
	}

	/// <summary>
	/// Opens an existing named mapping instead of creating one. Here the read-only flag chooses
	/// only the view access, because OpenFileMappingA takes no protection argument. On success
	/// offset 36 is set to 1, as in CreateSharedMapping.
	/// </summary>
	internal static unsafe void OpenSharedMapping(CSharedMemory* memory, int bReadOnly)
	{
		WaitForSingleObject(*(void**)((byte*)memory + 48), uint.MaxValue);
		*(int*)((byte*)memory + 40) = 0;
		*(int*)((byte*)memory + 24) = bReadOnly;
		uint access = bReadOnly != 1 ? FILE_MAP_ALL_ACCESS : FILE_MAP_READ;
		void* handle = OpenFileMappingA(access, 0, GetString((CString*)((byte*)memory + 28)));
		*(void**)((byte*)memory + 12) = handle;
		if (handle == null)
		{
			*(int*)((byte*)memory + 40) = (int)GetLastError();
		}
		else
		{
			void* view = MapViewOfFile(handle, access, 0u, 0u, (uint)(*(int*)((byte*)memory + 20)));
			*(void**)((byte*)memory + 16) = view;
			if (view == null)
			{
				*(int*)((byte*)memory + 40) = (int)GetLastError();
				CloseHandle(*(void**)((byte*)memory + 12));
				// Marked closed (-1), so CloseSharedMapping doesn't close the handle a second time.
				*(void**)((byte*)memory + 12) = (void*)(-1);
			}
			else
			{
				*(int*)((byte*)memory + 36) = 1;
			}
		}
		ReleaseMutex(*(void**)((byte*)memory + 48));
	}

	/// <summary>
	/// Flushes the whole view, since a length of 0 means the full mapping, before unmapping it. An
	/// unmap failure is recorded at offset 40, but the view pointer is still cleared. The mapping
	/// handle is closed only if it is not the -1 marker, and is then set to -1 so that a repeated
	/// close skips it.
	/// </summary>
	internal static unsafe void CloseSharedMapping(CSharedMemory* memory)
	{
		WaitForSingleObject(*(void**)((byte*)memory + 48), uint.MaxValue);
		*(int*)((byte*)memory + 40) = 0;
		void* view = *(void**)((byte*)memory + 16);
		if (view != null)
		{
			FlushViewOfFile(view, 0u);
			if (UnmapViewOfFile(*(void**)((byte*)memory + 16)) == 0)
				*(int*)((byte*)memory + 40) = (int)GetLastError();
			*(void**)((byte*)memory + 16) = null;
		}
		void* handle = *(void**)((byte*)memory + 12);
		if ((nint)handle != -1)
		{
			CloseHandle(handle);
			*(void**)((byte*)memory + 12) = (void*)(-1);
		}
		ReleaseMutex(*(void**)((byte*)memory + 48));
	}

	/// <summary>
	/// Allocates 168 bytes and runs the status bar constructor on them. If the constructor throws,
	/// the raw memory is released through DeleteMemory during unwinding. Returns null if the
	/// allocation returned null.
	/// </summary>
	internal static unsafe CObject* CreateStatusBar()
	{
		CSeasStatusBar* memory = (CSeasStatusBar*)@new(168u);
		CSeasStatusBar* statusBar = null;
		bool constructed = false;
		try
		{
			if (memory != null)
				statusBar = ConstructStatusBar(memory);
			constructed = true;
		}
		finally
		{
			if (!constructed)
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteMemory), (void*)memory);
		}
		return (CObject*)statusBar;
	}

	internal static unsafe CRuntimeClass* GetStatusBarBaseClass()
	{
		return StatusBarRuntimeClass();
	}

	/// <summary>
	/// The statusBar argument is ignored; the base map is returned for any instance.
	/// </summary>
	internal static unsafe AFX_MSGMAP* GetMessageMap(CSeasStatusBar* statusBar)
	{
		return GetBaseMessageMap();
	}

	/// <summary>
	/// Initializes the six string fields, sets the ints at offsets 20 and 24 to -1, and sets the
	/// int at offset 28 to 1.
	/// </summary>
	internal static unsafe void InitializeAnemometer(CAnemometer* anemometer)
	{
		InitializeString((CString*)((byte*)anemometer + 12));
		InitializeString((CString*)((byte*)anemometer + 16));
		InitializeString((CString*)((byte*)anemometer + 32));
		*(int*)((byte*)anemometer + 28) = 1;
		*(int*)((byte*)anemometer + 20) = -1;
		*(int*)((byte*)anemometer + 24) = -1;
		InitializeString((CString*)((byte*)anemometer + 36));
		InitializeString((CString*)((byte*)anemometer + 40));
		InitializeString((CString*)((byte*)anemometer + 44));
	}

	/// <summary>
	/// Sets the int at offset 12 to -1 and initializes the string at offset 16. Each embedded
	/// sensor is then reached through the accessor for its slot at offset 20, 28, 36 or 44. The
	/// first two are initialized inline, and the last two through their own helpers.
	/// </summary>
	internal static unsafe void InitializeSensors(CMetSensorsSetup* setup)
	{
		*(int*)((byte*)setup + 12) = -1;
		InitializeString((CString*)((byte*)setup + 16));

		CBarograph* barograph = GetBarograph((BarographSlot*)((byte*)setup + 20));
		InitializeString((CString*)((byte*)barograph + 12));
		InitializeString((CString*)((byte*)barograph + 16));
		*(int*)((byte*)barograph + 20) = -1;

		CBarometer* barometer = GetBarometer((BarometerSlot*)((byte*)setup + 28));
		InitializeString((CString*)((byte*)barometer + 12));
		InitializeString((CString*)((byte*)barometer + 16));
		*(int*)((byte*)barometer + 20) = -1;
		*(int*)((byte*)barometer + 24) = -1;
		InitializeString((CString*)((byte*)barometer + 28));

		InitializeThermometer(GetThermometer((ThermometerSlot*)((byte*)setup + 36)));
		InitializeAnemometer(GetAnemometer((AnemometerSlot*)((byte*)setup + 44)));
	}

	internal static unsafe void InitializeThermometer(CThermometer* thermometer)
	{
		InitializeString((CString*)((byte*)thermometer + 12));
		InitializeString((CString*)((byte*)thermometer + 16));
		*(int*)((byte*)thermometer + 20) = -1;
		*(int*)((byte*)thermometer + 24) = -1;
		*(int*)((byte*)thermometer + 28) = -1;
		*(int*)((byte*)thermometer + 32) = -1;
		*(int*)((byte*)thermometer + 36) = -1;
		*(int*)((byte*)thermometer + 40) = -1;
		InitializeString((CString*)((byte*)thermometer + 44));
		InitializeString((CString*)((byte*)thermometer + 48));
		InitializeString((CString*)((byte*)thermometer + 52));
	}

	/// <summary>
	/// Calls the seven generator setters in a fixed order; InitializeMessageFields applies a second
	/// group of five.
	/// </summary>
	internal static unsafe void InitializeMessageGenerator(CImmtMessageGenerator* generator)
	{
		SetImmtDateHour(generator);
		SetImmtPosition(generator);
		SetImmtWind(generator);
		SetImmtAirTemperature(generator);
		SetImmtDewPoint(generator);
		SetImmtPressure(generator);
		SetImmtSeaTemperature(generator);
	}

	internal static unsafe void InitializeMessageFields(CImmtMessageGenerator* generator)
	{
		SetImmtCallSign(generator);
		SetImmtWetBulb(generator);
		SetImmtHumidity(generator);
		SetImmtCourse(generator);
		SetImmtSpeed(generator);
	}

	internal static unsafe void FreePointerBlock(std.PointerBlock* block)
	{
		delete(*(void**)block);
	}

	/// <summary>
	/// Destroys every inner vector using the allocator at offset 8, frees the outer buffer, and
	/// nulls the triple. An outer vector that was never allocated is simply re-nulled.
	/// </summary>
	internal static unsafe void ReleaseVectorOfVectors(std.CStringVectorVector* vectors)
	{
		std.CStringVector* first = *(std.CStringVector**)((byte*)vectors + 12);
		if (first != null)
		{
			std._Nonscalar_ptr_iterator_tag tag = default;
			DestroyCStringVectors(first, *(std.CStringVector**)((byte*)vectors + 16), (std.CStringVectorAllocator*)((byte*)vectors + 8), tag);
			delete(*(void**)((byte*)vectors + 12));
		}
		*(std.CStringVector**)((byte*)vectors + 12) = null;
		*(std.CStringVector**)((byte*)vectors + 16) = null;
		*(std.CStringVector**)((byte*)vectors + 20) = null;
	}

	/// <summary>
	/// Destroys the inner vectors in the range from first to last in place, without freeing any
	/// storage or changing the outer triple.
	/// </summary>
	internal static unsafe void DestroyVectorRange(std.CStringVectorVector* vectors, std.CStringVector* first, std.CStringVector* last)
	{
		std._Nonscalar_ptr_iterator_tag tag = default;
		DestroyCStringVectors(first, last, (std.CStringVectorAllocator*)((byte*)vectors + 8), tag);
	}

	/// <summary>
	/// The count argument is unused; the whole block is freed at once.
	/// </summary>
	internal static unsafe void DeallocateBlock(std.CStringVectorAllocator* allocator, std.CStringVector* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal static unsafe CMetAdminDataProvider* GetDataProvider(CMetApp* app)
	{
		return *(CMetAdminDataProvider**)((byte*)app + 240);
	}

	/// <summary>
	/// Runs the base class shutdown first, then releases the sensors setup at offset 236 and the
	/// data provider at offset 240. Returns 1 whatever the base call did.
	/// </summary>
	internal static unsafe int ExitInstance(CMetApp* app)
	{
		BaseExitInstance((CAmverSeasApp*)app);
		ReleaseSensorsSetup(*(void**)((byte*)app + 236));
		ReleaseDataProvider(*(CMetAdminDataProvider**)((byte*)app + 240));
		return 1;
	}

	internal static unsafe int InitializeMetApp(CMetApp* app)
	{
		return BaseInitializeApp((CAmverSeasApp*)app);
	}

	/// <summary>
	/// Follows the same allocate, construct and unwind pattern as CreateStatusBar, with a 728-byte
	/// object.
	/// </summary>
	internal static unsafe CObject* CreateLoggerDocument()
	{
		CMetDataLoggerDoc* memory = (CMetDataLoggerDoc*)@new(728u);
		CMetDataLoggerDoc* document = null;
		bool constructed = false;
		try
		{
			if (memory != null)
				document = ConstructLoggerDocument(memory);
			constructed = true;
		}
		finally
		{
			if (!constructed)
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteMemory), (void*)memory);
		}
		return (CObject*)document;
	}

	/// <summary>
	/// Copies the given string into the document's string at offset 676; the source is left
	/// unchanged.
	/// </summary>
	internal static unsafe void SetRawData(CMetDataLoggerDoc* document, CString* sRcsRawData)
	{
		CopyStringHandle((CString*)((byte*)document + 676), sRcsRawData);
	}

	/// <summary>
	/// Converts the document's modified state into exactly 0 or 1.
	/// </summary>
	internal static unsafe int IsDocumentDirty(CMetDataLoggerDoc* document)
	{
		return GetDocumentModified((CDocument*)document) != 0 ? 1 : 0;
	}

	/// <summary>
	/// Computes 6.112 × exp(a·t/(t+b)) times a pressure-dependent factor. The non-iced pair a =
	/// 17.62, b = 243.12 is replaced by 22.46 and 272.62 when iced is true. Example: pressure 1000
	/// and temperature 0 give the factor 0.00315 + 1.0016 − 0.000074 = 1.004676 and exp(0) = 1, so
	/// the result is about 6.1406. A pressure of 0 divides by zero.
	/// </summary>
	internal static unsafe double CalculateVaporPressure(CMetDataLoggerDoc* document, double* pressure, double* temperature, bool* iced)
	{
		double enhancement = *pressure * 3.15e-06 + 1.0016 - 0.074 / *pressure;
		if (!*iced)
			return System.Math.Exp(*temperature * 17.62 / (*temperature + 243.12)) * (enhancement * 6.112);
		return System.Math.Exp(*temperature * 22.46 / (*temperature + 272.62)) * (enhancement * 6.112);
	}

	/// <summary>
	/// Starts from the saturation value at the wet-bulb temperature and subtracts a term
	/// proportional to pressure and to the difference between dry and wet temperatures. Example:
	/// pressure 1000, dry 20 and wet 15, not iced, subtract (1 + 0.01416) × 0.000653 × 1000 × 5 ≈
	/// 3.311. Equal temperatures return the saturation value unchanged.
	/// </summary>
	internal static unsafe double CalculateActualVaporPressure(CMetDataLoggerDoc* document, double* pressure, double* t_dry, double* t_wet, bool* iced)
	{
		double saturation = CalculateVaporPressure(document, pressure, t_wet, iced);
		if (!*iced)
			return saturation - (*t_wet * 0.000944 + 1d) * 0.000653 * *pressure * (*t_dry - *t_wet);
		return saturation - (*t_dry - *t_wet) * (*pressure * 0.000575);
	}

	internal static unsafe void Serialize(CMetDataLoggerDoc* document, CArchive* ar)
	{
	}

	/// <summary>
	/// Initializes all twenty string slots from offset 12 to offset 88, 4 bytes apart. The setters
	/// below each overwrite one of these slots with CopyStringHandle.
	/// </summary>
	internal static unsafe void ResetMeteorologicalData(CMeteorologicalData* data)
	{
		InitializeString((CString*)((byte*)data + 12));
		InitializeString((CString*)((byte*)data + 16));
		InitializeString((CString*)((byte*)data + 20));
		InitializeString((CString*)((byte*)data + 24));
		InitializeString((CString*)((byte*)data + 28));
		InitializeString((CString*)((byte*)data + 32));
		InitializeString((CString*)((byte*)data + 36));
		InitializeString((CString*)((byte*)data + 40));
		InitializeString((CString*)((byte*)data + 44));
		InitializeString((CString*)((byte*)data + 48));
		InitializeString((CString*)((byte*)data + 52));
		InitializeString((CString*)((byte*)data + 56));
		InitializeString((CString*)((byte*)data + 60));
		InitializeString((CString*)((byte*)data + 64));
		InitializeString((CString*)((byte*)data + 68));
		InitializeString((CString*)((byte*)data + 72));
		InitializeString((CString*)((byte*)data + 76));
		InitializeString((CString*)((byte*)data + 80));
		InitializeString((CString*)((byte*)data + 84));
		InitializeString((CString*)((byte*)data + 88));
	}

	internal static unsafe void SetDewPoint(CMeteorologicalData* data, CString* sDewPoint)
	{
		CopyStringHandle((CString*)((byte*)data + 12), sDewPoint);
	}

	internal static unsafe void SetBarometricPressure(CMeteorologicalData* data, CString* sBarometricPressure)
	{
		CopyStringHandle((CString*)((byte*)data + 16), sBarometricPressure);
	}

	internal static unsafe void SetRelativeHumidity(CMeteorologicalData* data, CString* sRelativeHumidity)
	{
		CopyStringHandle((CString*)((byte*)data + 24), sRelativeHumidity);
	}

	internal static unsafe void SetAirTemperature(CMeteorologicalData* data, CString* sAirTemperature)
	{
		CopyStringHandle((CString*)((byte*)data + 28), sAirTemperature);
	}

	internal static unsafe void SetSeaTemperature(CMeteorologicalData* data, CString* sSeaTemperature)
	{
		CopyStringHandle((CString*)((byte*)data + 32), sSeaTemperature);
	}

	internal static unsafe void SetTrueWindSpeed(CMeteorologicalData* data, CString* sTrueWindSpeed)
	{
		CopyStringHandle((CString*)((byte*)data + 36), sTrueWindSpeed);
	}

	internal static unsafe void SetTrueWindDirection(CMeteorologicalData* data, CString* sTrueWindDirection)
	{
		CopyStringHandle((CString*)((byte*)data + 40), sTrueWindDirection);
	}

	internal static unsafe void SetWetBulb(CMeteorologicalData* data, CString* sWetBulb)
	{
		CopyStringHandle((CString*)((byte*)data + 44), sWetBulb);
	}

	internal static unsafe void SetRelativeWindDirection(CMeteorologicalData* data, CString* sRelativeWindDirection)
	{
		CopyStringHandle((CString*)((byte*)data + 84), sRelativeWindDirection);
	}

	internal static unsafe void SetRelativeWindSpeed(CMeteorologicalData* data, CString* sRelativeWindSpeed)
	{
		CopyStringHandle((CString*)((byte*)data + 88), sRelativeWindSpeed);
	}

	/// <summary>
	/// Converts the points to radians, with the longitudes negated, and reduces both directed
	/// longitude differences into the range 0 to 2π. The shorter of the two is used, so crossing
	/// ±180° takes the short way round. The result is radians × 10800/π, which is minutes of arc.
	/// Example: points (0,0) and (0,1) give a latitude difference of 0, q = cos 0 = 1, and a
	/// shorter difference of 0.01745 radians, so the distance is 60.
	/// </summary>
	internal static unsafe double CalculateRhumbDistance(double* dLatitude1, double* dLongitude1, double* dLatitude2, double* dLongitude2)
	{
		const double degreesToRadians = 0.017453292519943295;
		const double twoPi = 6.283185307179586;
		const double quarterPi = 0.7853981633974483;

		double lat1 = *dLatitude1 * degreesToRadians;
		double lat2 = *dLatitude2 * degreesToRadians;
		double lon1 = *dLongitude1 * -degreesToRadians;
		double lon2 = *dLongitude2 * -degreesToRadians;

		double westDelta = lon2 - lon1;
		double westward;
		if (westDelta >= 0d)
			westward = westDelta - (int)(westDelta / twoPi) * twoPi;
		else
			westward = (1 - (int)(westDelta / twoPi)) * twoPi + westDelta;

		double eastDelta = lon1 - lon2;
		double eastward;
		if (eastDelta >= 0d)
			eastward = eastDelta - (int)(eastDelta / twoPi) * twoPi;
		else
			eastward = (1 - (int)(eastDelta / twoPi)) * twoPi + eastDelta;

		double latDelta = lat2 - lat1;
		double q;
		// When the latitudes differ by less than about 3.16e−8 radians, the log ratio is close to
		// log 1 = 0 and dividing by it would blow up. cos(lat1) is used in that case instead.
		if (System.Math.Abs(latDelta) < System.Math.Sqrt(1e-15))
			q = System.Math.Cos(lat1);
		else
			q = latDelta / System.Math.Log(System.Math.Tan(lat2 * 0.5 + quarterPi) / System.Math.Tan(lat1 * 0.5 + quarterPi));

		double lonDelta = westward < eastward ? westward : eastward;
		double distance = System.Math.Sqrt(lonDelta * lonDelta * (q * q) + latDelta * latDelta);
		return distance * 10800d / 3.141592653589793;
	}

	/// <summary>
	/// Delegates to the SQLite provider's initializer; the cast assumes the provider begins with
	/// that base part.
	/// </summary>
	internal static unsafe void InitializeDataProvider(CWMOTablesDataProvider* provider)
	{
		InitializeSqliteProvider((CSQLiteDataProvider*)provider);
	}

	/// <summary>
	/// Behaves like GetBeginIterator for the outer vector, whose element pointers step over 24-byte
	/// inner vectors.
	/// </summary>
	internal static unsafe std.VectorIterator* GetVectorBegin(std.CStringVectorVector* vectors, std.VectorIterator* iterator)
	{
		std.CStringVector* first = *(std.CStringVector**)((byte*)vectors + 12);
		*(int*)iterator = 0;
		if ((nuint)first > (nuint)(*(std.CStringVector**)((byte*)vectors + 16)))
			_invalid_parameter_noinfo();
		*(int*)iterator = *(int*)vectors;
		*(std.CStringVector**)((byte*)iterator + 4) = first;
		return iterator;
	}

	internal static unsafe std.VectorIterator* GetVectorEnd(std.CStringVectorVector* vectors, std.VectorIterator* iterator)
	{
		std.CStringVector* last = *(std.CStringVector**)((byte*)vectors + 16);
		*(int*)iterator = 0;
		if ((nuint)(*(std.CStringVector**)((byte*)vectors + 12)) > (nuint)last)
			_invalid_parameter_noinfo();
		*(int*)iterator = *(int*)vectors;
		*(std.CStringVector**)((byte*)iterator + 4) = last;
		return iterator;
	}

	/// <summary>
	/// Same contract as AllocateVectorBuffer but with 24-byte elements. The limit of 178956970
	/// keeps capacity × 24 within 32 bits, since 178956970 × 24 = 4294967280. Any existing buffer
	/// must already have been freed.
	/// </summary>
	internal static unsafe bool ReserveVector(std.CStringVectorVector* vectors, uint capacity)
	{
		*(std.CStringVector**)((byte*)vectors + 12) = null;
		*(std.CStringVector**)((byte*)vectors + 16) = null;
		*(std.CStringVector**)((byte*)vectors + 20) = null;
		if (capacity == 0u)
			return false;
		if (178956970u < capacity)
			ThrowVectorTooLong();
		std.CStringVector* buffer = (std.CStringVector*)@new(capacity * 24u);
		*(std.CStringVector**)((byte*)vectors + 12) = buffer;
		*(std.CStringVector**)((byte*)vectors + 16) = buffer;
		*(std.CStringVector**)((byte*)vectors + 20) = (std.CStringVector*)((byte*)buffer + (int)capacity * 24);
		return true;
	}

	/// <summary>
	/// Assigns inner vectors from low addresses to high, which is correct when dest lies before the
	/// source range or outside it. Returns dest plus the byte length; for 3 elements that is dest +
	/// 72.
	/// </summary>
	internal static unsafe std.CStringVector* CopyRangeForward(std.CStringVector* first, std.CStringVector* last, std.CStringVector* dest)
	{
		std.CStringVector* result = (std.CStringVector*)(((nint)last - (nint)first) / 24 * 24 + (nint)dest);
		nint offset = (nint)dest - (nint)first;
		for (std.CStringVector* p = first; p != last; p = (std.CStringVector*)((byte*)p + 24))
		{
			AssignCStringVector((std.CStringVector*)((nint)p + offset), p);
		}
		return result;
	}

	/// <summary>
	/// Here dest is the end of the destination range. Assignment runs from high addresses to low so
	/// that moving an overlapping range to the right reads each element before it is overwritten.
	/// Returns the start of the destination; for 3 elements that is dest − 72.
	/// </summary>
	internal static unsafe std.CStringVector* CopyRangeBackward(std.CStringVector* first, std.CStringVector* last, std.CStringVector* dest)
	{
		std.CStringVector* result = (std.CStringVector*)((nint)dest - ((nint)last - (nint)first) / 24 * 24);
		nint offset = (nint)dest - (nint)last;
		std.CStringVector* p = last;
		while (p != first)
		{
			p = (std.CStringVector*)((byte*)p - 24);
			AssignCStringVector((std.CStringVector*)((nint)p + offset), p);
		}
		return result;
	}

	/// <summary>
	/// Copy-constructs an inner vector in raw storage at ptr and skips a null ptr. If the copy
	/// throws, the finally block applies the two-argument delete to ptr before the exception
	/// propagates.
	/// </summary>
	internal static unsafe void ConstructVectorElement(std.CStringVectorAllocator* allocator, std.CStringVector* ptr, std.CStringVector* value)
	{
		bool constructed = false;
		try
		{
			if (ptr != null)
				CopyConstructVector(ptr, value);
			constructed = true;
		}
		finally
		{
			if (!constructed)
				delete((void*)ptr, (void*)ptr);
		}
	}
}
