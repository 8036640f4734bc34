/*
 * Holds the helpers behind the recorder's document and form view: accessors that read and write
 * document state at fixed byte offsets, vector, allocator and GCHandle helpers, and the view's
 * message and timer handlers. View handlers get the document pointer at view offset 84 and fetch
 * the profile vector through Doc_GetProfiles. They count profiles as (end pointer at +16 minus
 * begin pointer at +12) / 12, then remove them through Doc_RemoveProfile. The flag at document
 * offset 2308 is shared state: Doc_SetRealTime writes it, Doc_SetDoingLaunch clears it on zero,
 * and the remove handlers do nothing while it is nonzero. The launch count lives in the cruise
 * report provider's setup table, not in the document.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Like every setter here, this takes a pointer and copies the pointed-to value into the
    /// document field, so the pointer must be valid for the call but is not kept afterwards.
    /// </summary>
    internal unsafe static void Doc_SetSaveWithoutQuestion(CXbtDataRecorderDoc* doc, int* bSaveWithoutQuestion) { *(int*)((nint)doc + 2280) = *bSaveWithoutQuestion; }
    internal unsafe static void Doc_Serialize(CXbtDataRecorderDoc* doc, CArchive* ar) { }
    /// <summary>
    /// The wind instrument type and the wind measurement method sit in adjacent ints at 2296 and
    /// 2300. Only the type has a getter here.
    /// </summary>
    internal unsafe static int Doc_GetWindInstType(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2296); }
    internal unsafe static void Doc_SetWindInstType(CXbtDataRecorderDoc* doc, int* iWindInstType) { *(int*)((nint)doc + 2296) = *iWindInstType; }
    internal unsafe static void Doc_SetWindMeasurementMethod(CXbtDataRecorderDoc* doc, int* iWindMeasurementMethod) { *(int*)((nint)doc + 2300) = *iWindMeasurementMethod; }
    /// <summary>
    /// Offset 2308 is the same int that Doc_SetDoingLaunch clears and that View_OnRemoveProfile and
    /// View_OnRemoveAllProfiles test before removing anything.
    /// </summary>
    internal unsafe static int Doc_GetRealTime(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2308); }
    internal unsafe static void Doc_SetRealTime(CXbtDataRecorderDoc* doc, int* bRealTime) { *(int*)((nint)doc + 2308) = *bRealTime; }
    /// <summary>
    /// The cast passes the same address on, so the FXY1036 is torn down entirely by
    /// AgencyTableElem_Destroy.
    /// </summary>
    internal unsafe static void FXY1036_Destroy(FXY1036* elem) { AgencyTableElem_Destroy((AgencyTableElem*)elem); }
    /// <summary>
    /// The message handler is embedded in the document at offset 1136 rather than pointed to, so
    /// its address is the document address plus 1136, not a value read from there.
    /// </summary>
    internal unsafe static void Doc_UnloadMk21(CXbtDataRecorderDoc* doc) { CMk21DllInterface_Unload(CMk21MessageHandler_GetDllInterface((CMk21MessageHandlerBase*)((nint)doc + 1136))); }
    /// <summary>
    /// The event at document offset 1160 is signalled on every call, whatever the value. Only a
    /// zero argument also clears the real-time flag at 2308; a nonzero argument leaves that flag as
    /// it was.
    /// </summary>
    internal unsafe static void Doc_SetDoingLaunch(CXbtDataRecorderDoc* doc, int* bDoingLaunch)
	{ SetEvent(Event_GetHandle((CEvent*)((nint)doc + 1160))); if (*bDoingLaunch == 0) { *(int*)((nint)doc + 2308) = 0; } }
    internal unsafe static int Doc_GetField2364(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2364); }
    /// <summary>
    /// The autolauncher count at 2368 is stored as given, with no range check, so zero and negative
    /// values are kept too.
    /// </summary>
    internal unsafe static int Doc_GetNumberOfAutolaunchers(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2368); }
    internal unsafe static void Doc_SetNumberOfAutolaunchers(CXbtDataRecorderDoc* doc, int* iNumberOfAutolaunchers) { *(int*)((nint)doc + 2368) = *iNumberOfAutolaunchers; }
    /// <summary>
    /// The copy goes through CopyStringHandle into the string member at offset 1156, not through a
    /// raw int write.
    /// </summary>
    internal unsafe static void Doc_SetOperationStateBeforeStop(CXbtDataRecorderDoc* doc, ATL.CStringT* sOperationStateBeforeStop)
	{ CopyStringHandle((ATL.CStringT*)((nint)doc + 1156), sOperationStateBeforeStop); }
    /// <summary>
    /// The no-data and bad-data counters are adjacent ints at 2272 and 2276. The setters overwrite
    /// them without checks, so passing 0 resets a counter.
    /// </summary>
    internal unsafe static int Doc_GetNoDataCollectedCounter(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2272); }
    internal unsafe static void Doc_SetNoDataCollectedCounter(CXbtDataRecorderDoc* doc, int* iNoDataCollectedCounter) { *(int*)((nint)doc + 2272) = *iNoDataCollectedCounter; }
    internal unsafe static int Doc_GetBadDataBeingReadCounter(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 2276); }
    internal unsafe static void Doc_SetBadDataBeingReadCounter(CXbtDataRecorderDoc* doc, int* iBadDataBeingReadCounter) { *(int*)((nint)doc + 2276) = *iBadDataBeingReadCounter; }
    /// <summary>
    /// Stored as a float at 1172, unlike the int fields around it.
    /// </summary>
    internal unsafe static void Doc_SetTerminationProbeDepth(CXbtDataRecorderDoc* doc, float* fTerminationProbeDepth) { *(float*)((nint)doc + 1172) = *fTerminationProbeDepth; }
    internal unsafe static void Doc_SetDataEnteredManually(CXbtDataRecorderDoc* doc, int* bDataEnteredManually) { *(int*)((nint)doc + 972) = *bDataEnteredManually; }
    /// <summary>
    /// The document holds a pointer to the vector at 2304, not the vector itself. Callers read
    /// begin at +12 and end at +16 from the returned pointer, and each element is 12 bytes.
    /// </summary>
    internal unsafe static std.ProfileVector* Doc_GetProfiles(CXbtDataRecorderDoc* doc) { return *(std.ProfileVector**)((nint)doc + 2304); }
    internal unsafe static int Doc_GetField968(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 968); }
    /// <summary>
    /// The notification flags lie in consecutive ints from 976 to 996: autolauncher empty 976,
    /// still sounding 980, XBT left in autolauncher 984, alert before drop 988, max span 992, dead
    /// reckoning start 996.
    /// </summary>
    internal unsafe static void Doc_SetDeadReckoningStartNotificationNoMore(CXbtDataRecorderDoc* doc, int* bDeadReckoningStartNotificationNoMore) { *(int*)((nint)doc + 996) = *bDeadReckoningStartNotificationNoMore; }
    internal unsafe static void Doc_SetMaxSpanBetweenDropsNotificationNoMore(CXbtDataRecorderDoc* doc, int* bMaxSpanBetweenDropsNotificationNoMore) { *(int*)((nint)doc + 992) = *bMaxSpanBetweenDropsNotificationNoMore; }
    internal unsafe static void Doc_SetAutoLauncherEmptyNotificationNoMore(CXbtDataRecorderDoc* doc, int* bAutoLauncherEmptyNotificationNoMore) { *(int*)((nint)doc + 976) = *bAutoLauncherEmptyNotificationNoMore; }
    internal unsafe static void Doc_SetAlertBeforeDropNotificationNoMore(CXbtDataRecorderDoc* doc, int* bAlertBeforeDropNotificationNoMore) { *(int*)((nint)doc + 988) = *bAlertBeforeDropNotificationNoMore; }
    /// <summary>
    /// Of those notification flags, only the still-sounding flag at 980 can be read back through
    /// this file.
    /// </summary>
    internal unsafe static int Doc_GetStillSoundingAutoLauncherEmptyNotification(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 980); }
    internal unsafe static void Doc_SetStillSoundingAutoLauncherEmptyNotification(CXbtDataRecorderDoc* doc, int* bStillSoundingAutoLauncherEmptyNotification)
	{ *(int*)((nint)doc + 980) = *bStillSoundingAutoLauncherEmptyNotification; }
    internal unsafe static void Doc_SetXbtLeftInAutolauncherNotificationNoMore(CXbtDataRecorderDoc* doc, int* bXbtLeftInAutolauncherNotificationNoMore) { *(int*)((nint)doc + 984) = *bXbtLeftInAutolauncherNotificationNoMore; }
    /// <summary>
    /// Returns the stored launch count. This is 0 when IsSetupTableExists reports false or the table has no rows.
    /// If there are several rows, the last one read wins. A value that is not an integer makes
    /// Convert.ToInt32 throw.
    /// </summary>
    internal unsafe static int Doc_GetNumberOfLaunches(CXbtDataRecorderDoc* doc)
	{ int numberOfLaunches = 0; if (CCruiseReportProvider_IsSetupTableExists(App_GetCruiseReportProvider(*(CXbtDataRecorderApp**)((nint)AfxGetModuleState() + 4))) == true)
	{ foreach (DataRow row in CCruiseReportProvider_GetNumberOfLaunches(App_GetCruiseReportProvider(*(CXbtDataRecorderApp**)((nint)AfxGetModuleState() + 4))).Rows) { numberOfLaunches = Convert.ToInt32(row["NumberOfLaunches"].ToString()); } }
	return numberOfLaunches; }
    /// <summary>
    /// Does a read, add one, write. Two callers interleaving here could both write the same value.
    /// Nothing is written when IsSetupTableExists reports false.
    /// </summary>
    internal unsafe static void Doc_IncrementNumberOfLaunches(CXbtDataRecorderDoc* doc)
	{ int numberOfLaunches = Doc_GetNumberOfLaunches(doc) + 1; if (CCruiseReportProvider_IsSetupTableExists(App_GetCruiseReportProvider(*(CXbtDataRecorderApp**)((nint)AfxGetModuleState() + 4))) == true)
	{ CCruiseReportProvider_UpdateNumberOfLaunches(App_GetCruiseReportProvider(*(CXbtDataRecorderApp**)((nint)AfxGetModuleState() + 4)), numberOfLaunches); } }
    /// <summary>
    /// Deletes everything inside the directory but keeps the directory itself, and does nothing
    /// when it does not exist. An exception from File.Delete or Directory.Delete ends the call, and
    /// later entries stay in place.
    /// </summary>
    internal unsafe static void Doc_EmptyDirectory(CXbtDataRecorderDoc* doc, string directoryName)
	{ int directoryIndex; int fileIndex; if (Directory.Exists(directoryName)) { string[] files = Directory.GetFiles(directoryName); fileIndex = 0;
	// Files are removed first. The length test guards the do-while, which would otherwise index an
	// empty array. Subdirectories are then deleted recursively, with their contents.
	if (files.Length > 0) { do { File.Delete(files[fileIndex]); fileIndex++; } while (fileIndex < files.Length); } string[] directories = Directory.GetDirectories(directoryName); directoryIndex = 0;
	if (directories.Length > 0) { do { Directory.Delete(directories[directoryIndex], true); directoryIndex++; } while (directoryIndex < directories.Length); } } }
    /// <summary>
    /// The launch method string at 2376 is copied in through CopyStringHandle.
    /// </summary>
    internal unsafe static void Doc_SetLaunchMethod(CXbtDataRecorderDoc* doc, ATL.CStringT* sLaunchMethod)
	{ CopyStringHandle((ATL.CStringT*)((nint)doc + 2376), sLaunchMethod); }
    /// <summary>
    /// Manual launch at 1000 and launching-in-cycle at 1004 are separate ints and are read and
    /// written independently.
    /// </summary>
    internal unsafe static int Doc_GetManualLaunch(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 1000); }
    internal unsafe static void Doc_SetManualLaunch(CXbtDataRecorderDoc* doc, int* bManualLaunch) { *(int*)((nint)doc + 1000) = *bManualLaunch; }
    internal unsafe static int Doc_GetLaunchingInCycle(CXbtDataRecorderDoc* doc) { return *(int*)((nint)doc + 1004); }
    internal unsafe static void Doc_SetLaunchingInCycle(CXbtDataRecorderDoc* doc, int* bLaunchingInCycle) { *(int*)((nint)doc + 1004) = *bLaunchingInCycle; }
    /// <summary>
    /// The smart pointer at document offset 2264 gives the data manager. The JJVV data sits 16
    /// bytes into that object, and the result is whatever JJVV_HasValues returns.
    /// </summary>
    internal unsafe static int Doc_HasJjvvValues(CXbtDataRecorderDoc* doc) { return JJVV_HasValues((JJVV*)((nint)XbtDataManagerPtr_Get((XbtDataManagerPtr*)((nint)doc + 2264)) + 16)); }
    /// <summary>
    /// Allocates a GCHandle with a null target and keeps it as a 32-bit int inside self. Each call
    /// needs exactly one matching GcRootDataTable_Destroy, or the handle stays allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcRootDataTable* GcRootDataTable_GcRootDataTable(GcRootDataTable* self) { IntPtr handle = (IntPtr)GCHandle.Alloc(null); *(int*)self = handle.ToInt32(); return self; }
    /// <summary>
    /// Frees the handle and zeroes the slot. The slot has to hold a live handle from
    /// GcRootDataTable_GcRootDataTable when this
    /// is called.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void GcRootDataTable_Destroy(GcRootDataTable* self) { GCHandle handle = (GCHandle)new IntPtr(*(int*)self); handle.Free(); *(int*)self = 0; }
    /// <summary>
    /// Repoints the existing handle at the table. No new handle is allocated, so only the one GcRootDataTable_Destroy
    /// from the GcRootDataTable_GcRootDataTable pairing is needed.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcRootDataTable* GcRootDataTable_Assign(GcRootDataTable* self, DataTable t)
	{ GCHandle handle = (GCHandle)new IntPtr(*(int*)self); handle.Target = t; return self; }
    /// <summary>
    /// Each overload reads the owned pointer from the holder's first 4 bytes and deletes it. The
    /// slot keeps its value afterwards, so the holder must not be used to delete again.
    /// </summary>
    internal unsafe static void DeleteOwned(std.PointerHolderG* self) { delete((void*)*(int*)self); } internal unsafe static void DeleteOwned(std.PointerHolderH* self) { delete((void*)*(int*)self); }
    internal unsafe static void DeleteOwned(std.PointerHolderI* self) { delete((void*)*(int*)self); } internal unsafe static void DeleteOwned(std.PointerHolderJ* self) { delete((void*)*(int*)self); }
    /// <summary>
    /// The vector keeps its begin pointer at +12, end at +16 and end of storage at +20. The buffer
    /// is freed only when begin is non-null, and all three are zeroed so the vector then reads as
    /// empty with no capacity.
    /// </summary>
    internal unsafe static void VectorRelease(std.PlainElementVector* self) { void* buffer = (void*)*(int*)((nint)self + 12); if (buffer != null) { delete(buffer); } *(int*)((nint)self + 12) = 0; *(int*)((nint)self + 16) = 0; *(int*)((nint)self + 20) = 0; }
    /// <summary>
    /// All three pointers are zeroed before the capacity check, so a zero capacity leaves an empty
    /// vector and returns false without allocating.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool VectorAllocate(std.FloatVector* self, uint _Capacity)
	{ *(int*)((nint)self + 12) = 0; *(int*)((nint)self + 16) = 0; *(int*)((nint)self + 20) = 0; if (_Capacity == 0) { return false; }
	// The limit keeps _Capacity * 4 bytes within 32 bits. Anything larger goes to ThrowVectorTooLong before any
	// allocation.
	if (_Capacity > 1073741823u) { ThrowVectorTooLong(); }
	// Begin and end both point to the new buffer, so the size is 0. End of storage is capacity * 4
	// bytes past the buffer: a capacity of 10 puts it 40 bytes after begin.
	float* buffer = AllocatorAllocate((std.FloatAllocator*)((nint)self + 8), _Capacity); *(int*)((nint)self + 12) = (int)buffer; *(int*)((nint)self + 16) = (int)buffer;
	*(int*)((nint)self + 20) = (int)((int)_Capacity * 4 + (nint)buffer); return true; }
    /// <summary>
    /// Same release as the plain-element vector: free begin if non-null, then zero begin, end and
    /// end of storage.
    /// </summary>
    internal unsafe static void VectorRelease(std.FloatVector* self) { void* buffer = (void*)*(int*)((nint)self + 12); if (buffer != null) { delete(buffer); } *(int*)((nint)self + 12) = 0; *(int*)((nint)self + 16) = 0; *(int*)((nint)self + 20) = 0; }
    /// <summary>
    /// Writes *_Val into _Count consecutive floats starting at _Ptr and returns one past the last
    /// one written. Three floats at address 0x1000 return 0x100C. A count of 0 writes nothing and
    /// returns _Ptr.
    /// </summary>
    internal unsafe static float* UninitializedFill(std.FloatVector* self, float* _Ptr, uint _Count, float* _Val)
	{ float* current; uint remaining = _Count; current = _Ptr; if (_Count > 0u) { do { *current = *_Val; remaining--; current++; } while (remaining != 0u); }
	return _Ptr + _Count; }
    /// <summary>
    /// Calls Profile_Destroy on each 12-byte element from _First up to _Last without freeing
    /// memory. _Last has to be a whole number of 12-byte steps from _First, or the loop never meets
    /// it.
    /// </summary>
    internal unsafe static void VectorDestroyRange(std.ProfileVector* self, CProfile* _First, CProfile* _Last) { CProfile* current = _First; if (_First != _Last) { do { Profile_Destroy(current); current = (CProfile*)((nint)current + 12); } while (current != _Last); } }
    /// <summary>
    /// Destroys the profiles between begin and end (not up to end of storage) before freeing the
    /// buffer. A null begin skips both steps, and the three pointers are zeroed in every case.
    /// </summary>
    internal unsafe static void VectorTidy(std.ProfileVector* self)
	{ CProfile* current, last; CProfile* first = *(CProfile**)((nint)self + 12); if (first != null) { last = *(CProfile**)((nint)self + 16); current = first; if (current != last) { do { Profile_Destroy(current); current = (CProfile*)((nint)current + 12); } while (current != last); } delete((void*)*(int*)((nint)self + 12)); }
	*(int*)((nint)self + 12) = 0; *(int*)((nint)self + 16) = 0; *(int*)((nint)self + 20) = 0; }
    /// <summary>
    /// The deallocators ignore the count and free the block with delete, which matches how the
    /// vectors above release their buffers.
    /// </summary>
    internal unsafe static void AllocatorDeallocate(std.AgencyTableAllocator* self, AgencyTable* _Ptr, uint count) { delete((void*)_Ptr); }
    internal unsafe static void AllocatorDeallocate(std.FloatAllocator* self, float* _Ptr, uint count) { delete((void*)_Ptr); }
    internal unsafe static void AllocatorDeallocate(std.Element8Allocator* self, Element8* _Ptr, uint count) { delete((void*)_Ptr); }
    internal unsafe static void AllocatorDeallocate(std.ProfileAllocator* self, CProfile* _Ptr, uint count) { delete((void*)_Ptr); }
    /// <summary>
    /// The array keeps its element count at +8 and its data pointer at +4.
    /// </summary>
    internal unsafe static int XbtCardDataArray_GetSize(XbtCardDataArray* self) { return *(int*)((nint)self + 8); }
    /// <summary>
    /// Elements are 40 bytes, so index 2 resolves to data + 80. Any index outside 0..size-1 goes to
    /// AfxThrowInvalidArgException, and the null return is reached only if that call returns.
    /// </summary>
    internal unsafe static XBTCARDDATA* XbtCardDataArray_GetAt(XbtCardDataArray* self, int nIndex) { if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8)) { return (XBTCARDDATA*)(nIndex * 40 + *(int*)((nint)self + 4)); } AfxThrowInvalidArgException(); return null; }
    /// <summary>
    /// The end pointer is computed before copying as _Dest plus the source span rounded down to
    /// whole 12-byte profiles: three profiles (36 bytes) give _Dest + 36. Each destination slot is
    /// filled by Profile_Assign, using the fixed distance between the destination and source
    /// ranges.
    /// </summary>
    internal unsafe static CProfile* UninitializedCopyProfiles(CProfile* _First, CProfile* _Last, CProfile* _Dest) { CProfile* source, offset;
	CProfile* end = (CProfile*)(((nint)_Last - (nint)_First) / 12 * 12 + (nint)_Dest); source = _First; if (_First != _Last) { offset = (CProfile*)((nint)_Dest - (nint)_First); do {
	Profile_Assign((CProfile*)((nint)offset + (nint)source), source); source = (CProfile*)((nint)source + 12); } while (source != _Last); } return end; }
    /// <summary>
    /// The count is the byte span shifted right by 2. A range of 0x100 to 0x110 gives 4 floats and
    /// 16 bytes, and the result is _Ptr + 16. memmove_s gets the same size for destination and
    /// source, and an empty range copies nothing.
    /// </summary>
    internal unsafe static float* UninitializedCopyFloats(std.FloatVector* self, float* _First, float* _Last, float* _Ptr) { uint count = (uint)(int)((nint)_Last - (nint)_First >> 2); int byteCount = (int)count * 4; float* end = (float*)((nint)byteCount + (nint)_Ptr);
	if (count > 0u) { memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount); } return end; }
    /// <summary>
    /// The destination range ends at _Dest, so it starts byteCount bytes earlier. Four floats with
    /// _Dest at 0x200 give a start of 0x1F0, which is returned. memmove_s tolerates overlap, so
    /// elements can be shifted toward the end of one buffer.
    /// </summary>
    internal unsafe static float* CopyFloatsBackward(float* _First, float* _Last, float* _Dest) { int byteCount; float* start; int count = (int)((nint)_Last - (nint)_First >> 2); byteCount = count * 4; start = (float*)((nint)_Dest - byteCount);
	if (count > 0) { memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount); } return start; }
    /// <summary>
    /// Returns the default window procedure's result, cast to an icon handle.
    /// </summary>
    internal unsafe static HICON__* OnQueryDragIcon(CWnd* wnd) { return (HICON__*)WindowDefault(wnd); }
    /// <summary>
    /// The message goes to the window handle stored at control offset 32, and the LRESULT is cast
    /// to a bitmap handle.
    /// </summary>
    internal unsafe static HBITMAP__* Static_GetBitmap(CStatic* control) { return (HBITMAP__*)SendMessageA(*(int*)((nint)control + 32), 371u, 0u, 0); }
    /// <summary>
    /// The accessibility members treat the form view as a plain CWnd and pass each call on to the
    /// matching window helper.
    /// </summary>
    internal unsafe static int FormView_GetAccessibleChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild) { return WndGetAccessibleChild((CWnd*)view, varChild, ppdispChild); }
    /// <summary>
    /// Writes the child count through the out pointer and then returns 0 unconditionally.
    /// </summary>
    internal unsafe static int FormView_GetAccessibleChildCount(CFormView* view, int* pcountChildren) { *pcountChildren = WndGetAccessibleChildCount((CWnd*)view); return 0; }
    internal unsafe static int FormView_GetAccessibleName(CFormView* view, tagVARIANT varChild, char** pszName) { return WndGetAccessibleName((CWnd*)view, varChild, pszName); }
    internal unsafe static int FormView_AccLocation(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild) { return WndGetAccessibleLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight); }
    internal unsafe static int FormView_AccHitTest(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild) { return WndHitTestAccessible((CWnd*)view, xLeft, yTop, pvarChild); }
    /// <summary>
    /// Allocates 6696 bytes and runs the view constructor on them. If the constructor throws,
    /// constructed stays false and the finally block frees the raw memory through the unwind
    /// helper. A null allocation gives a null result without constructing.
    /// </summary>
    internal unsafe static CObject* View_CreateObject() { CXbtDataRecorderView* view = (CXbtDataRecorderView*)@new(6696u); bool constructed = false; CXbtDataRecorderView* result; try {
	if (view != null) { result = View_CXbtDataRecorderView(view); } else { result = null; } constructed = true; } finally { if (!constructed) { ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&delete), (void*)view); } } return (CObject*)result; }
    internal unsafe static CRuntimeClass* View_GetBaseClass() { return FormViewRuntimeClass(); }
    internal unsafe static AFX_MSGMAP* View_GetMessageMap(CXbtDataRecorderView* view) { return View_MessageMap(); }
    /// <summary>
    /// MFC data exchange pairs each dialog control ID with a CWnd member and, for most edits, a
    /// string member 84 bytes further on: control 1007 is at 428 and its text at 512. DDX_Control
    /// attaches the control on the first exchange, and DDX_Text copies in whichever direction pDX
    /// specifies.
    /// </summary>
    internal unsafe static void View_DoDataExchange(CXbtDataRecorderView* view, CDataExchange* pDX)
	{ DDX_Control(pDX, 1007, (CWnd*)((nint)view + 428)); DDX_Text(pDX, 1007, (ATL.CStringT*)((nint)view + 512)); DDX_Control(pDX, 1008, (CWnd*)((nint)view + 516)); DDX_Text(pDX, 1008, (ATL.CStringT*)((nint)view + 600));
	DDX_Control(pDX, 1010, (CWnd*)((nint)view + 604)); DDX_Text(pDX, 1010, (ATL.CStringT*)((nint)view + 688)); DDX_Control(pDX, 1011, (CWnd*)((nint)view + 692)); DDX_Text(pDX, 1011, (ATL.CStringT*)((nint)view + 776));
	DDX_Control(pDX, 1013, (CWnd*)((nint)view + 780)); DDX_Text(pDX, 1013, (ATL.CStringT*)((nint)view + 864)); DDX_Control(pDX, 1015, (CWnd*)((nint)view + 868)); DDX_Text(pDX, 1015, (ATL.CStringT*)((nint)view + 952));
	DDX_Control(pDX, 1016, (CWnd*)((nint)view + 956)); DDX_Text(pDX, 1016, (ATL.CStringT*)((nint)view + 1040)); DDX_Control(pDX, 1025, (CWnd*)((nint)view + 1044)); DDX_Text(pDX, 1025, (ATL.CStringT*)((nint)view + 1128));
	DDX_Control(pDX, 1018, (CWnd*)((nint)view + 1132)); DDX_Text(pDX, 1018, (ATL.CStringT*)((nint)view + 1216)); DDX_Control(pDX, 1019, (CWnd*)((nint)view + 1220)); DDX_Text(pDX, 1019, (ATL.CStringT*)((nint)view + 1304));
	DDX_Control(pDX, 1020, (CWnd*)((nint)view + 1308)); DDX_Text(pDX, 1020, (ATL.CStringT*)((nint)view + 1392)); DDX_Control(pDX, 1021, (CWnd*)((nint)view + 1396)); DDX_Text(pDX, 1021, (ATL.CStringT*)((nint)view + 1484));
	DDX_Control(pDX, 1009, (CWnd*)((nint)view + 1488)); DDX_Text(pDX, 1009, (ATL.CStringT*)((nint)view + 1572)); DDX_Control(pDX, 1022, (CWnd*)((nint)view + 1576)); DDX_Text(pDX, 1022, (ATL.CStringT*)((nint)view + 1660));
	DDX_Control(pDX, 1023, (CWnd*)((nint)view + 1664)); DDX_Text(pDX, 1023, (ATL.CStringT*)((nint)view + 1748)); DDX_Control(pDX, 1024, (CWnd*)((nint)view + 1752)); DDX_Text(pDX, 1024, (ATL.CStringT*)((nint)view + 1836));
	DDX_Control(pDX, 1026, (CWnd*)((nint)view + 1840)); DDX_Text(pDX, 1026, (ATL.CStringT*)((nint)view + 1924)); DDX_Control(pDX, 1027, (CWnd*)((nint)view + 1928)); DDX_Text(pDX, 1027, (ATL.CStringT*)((nint)view + 2012));
	// From control 1029 on, several controls are attached only, with no text member, so their
	// contents are not exchanged here.
	DDX_Control(pDX, 1028, (CWnd*)((nint)view + 2016)); DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)view + 2100)); DDX_Control(pDX, 1029, (CWnd*)((nint)view + 2104)); DDX_Control(pDX, 1031, (CWnd*)((nint)view + 2188));
	DDX_Control(pDX, 1033, (CWnd*)((nint)view + 2272)); DDX_Control(pDX, 1035, (CWnd*)((nint)view + 2356)); DDX_Control(pDX, 1037, (CWnd*)((nint)view + 2440)); DDX_Control(pDX, 1039, (CWnd*)((nint)view + 2524));
	DDX_Control(pDX, 1041, (CWnd*)((nint)view + 2608)); DDX_Control(pDX, 1043, (CWnd*)((nint)view + 2692)); DDX_Control(pDX, 1052, (CWnd*)((nint)view + 3080)); DDX_Control(pDX, 1053, (CWnd*)((nint)view + 3164));
	DDX_Control(pDX, 1054, (CWnd*)((nint)view + 3248)); DDX_Control(pDX, 1055, (CWnd*)((nint)view + 3332)); DDX_Control(pDX, 1056, (CWnd*)((nint)view + 3416)); DDX_Control(pDX, 1057, (CWnd*)((nint)view + 3500));
	// Edits 1192, 1194 and 1204 exchange text as well; View_GetEdit1204Number reads the string at
	// 4060 filled by DDX_Text for 1204.
	DDX_Control(pDX, 1172, (CWnd*)((nint)view + 3632)); DDX_Control(pDX, 1193, (CWnd*)((nint)view + 3716)); DDX_Control(pDX, 1192, (CWnd*)((nint)view + 3800)); DDX_Text(pDX, 1192, (ATL.CStringT*)((nint)view + 3884));
	DDX_Control(pDX, 1194, (CWnd*)((nint)view + 3888)); DDX_Text(pDX, 1194, (ATL.CStringT*)((nint)view + 3972)); DDX_Control(pDX, 1204, (CWnd*)((nint)view + 3976)); DDX_Text(pDX, 1204, (ATL.CStringT*)((nint)view + 4060));
	DDX_Control(pDX, 1173, (CWnd*)((nint)view + 4064)); DDX_Control(pDX, 1317, (CWnd*)((nint)view + 4148)); DDX_Text(pDX, 1317, (ATL.CStringT*)((nint)view + 4232)); DDX_Control(pDX, 1318, (CWnd*)((nint)view + 4236));
	// Checkboxes 1170 and 1251 exchange their state as ints at 3076 and 2988, each stored directly
	// after its control member.
	DDX_Control(pDX, 1047, (CWnd*)((nint)view + 4320)); DDX_Text(pDX, 1047, (ATL.CStringT*)((nint)view + 4404)); DDX_Control(pDX, 1235, (CWnd*)((nint)view + 4408)); DDX_Control(pDX, 1170, (CWnd*)((nint)view + 2992));
	DDX_Check(pDX, 1170, (int*)((nint)view + 3076)); DDX_Control(pDX, 1251, (CWnd*)((nint)view + 2904)); DDX_Check(pDX, 1251, (int*)((nint)view + 2988));
	// The remaining controls, 1252 to 1282, are attached only. Their members are 84 bytes apart
	// from offset 4512 onward.
	DDX_Control(pDX, 1252, (CWnd*)((nint)view + 4512)); DDX_Control(pDX, 1253, (CWnd*)((nint)view + 4596)); DDX_Control(pDX, 1254, (CWnd*)((nint)view + 4680)); DDX_Control(pDX, 1255, (CWnd*)((nint)view + 4764));
	DDX_Control(pDX, 1259, (CWnd*)((nint)view + 4848)); DDX_Control(pDX, 1260, (CWnd*)((nint)view + 4932)); DDX_Control(pDX, 1261, (CWnd*)((nint)view + 5016)); DDX_Control(pDX, 1262, (CWnd*)((nint)view + 5100));
	DDX_Control(pDX, 1256, (CWnd*)((nint)view + 5184)); DDX_Control(pDX, 1257, (CWnd*)((nint)view + 5268)); DDX_Control(pDX, 1258, (CWnd*)((nint)view + 5352)); DDX_Control(pDX, 1263, (CWnd*)((nint)view + 5436));
	DDX_Control(pDX, 1264, (CWnd*)((nint)view + 5520)); DDX_Control(pDX, 1265, (CWnd*)((nint)view + 5604)); DDX_Control(pDX, 1266, (CWnd*)((nint)view + 5688)); DDX_Control(pDX, 1267, (CWnd*)((nint)view + 5772));
	DDX_Control(pDX, 1268, (CWnd*)((nint)view + 5856)); DDX_Control(pDX, 1269, (CWnd*)((nint)view + 5940)); DDX_Control(pDX, 1275, (CWnd*)((nint)view + 6024)); DDX_Control(pDX, 1276, (CWnd*)((nint)view + 6108));
	DDX_Control(pDX, 1277, (CWnd*)((nint)view + 6192)); DDX_Control(pDX, 1278, (CWnd*)((nint)view + 6276)); DDX_Control(pDX, 1279, (CWnd*)((nint)view + 6360)); DDX_Control(pDX, 1280, (CWnd*)((nint)view + 6444));
	DDX_Control(pDX, 1281, (CWnd*)((nint)view + 6528)); DDX_Control(pDX, 1282, (CWnd*)((nint)view + 6612)); }
    /// <summary>
    /// The provider is destroyed entirely as a CSQLiteDataProvider through a pointer cast.
    /// </summary>
    internal unsafe static void CTextMessageProvider_Destroy(CTextMessageProvider* provider) { CSQLiteDataProvider_Destroy((CSQLiteDataProvider*)provider); }
    /// <summary>
    /// Only the text is tested, so an empty title still produces a message, and an empty text shows
    /// nothing.
    /// </summary>
    internal unsafe static void View_ShowMessageIfAny(CXbtDataRecorderView* view, ATL.CStringT* sTitle, ATL.CStringT* sText)
	{ if (!IsStringEmpty((ATL.CSimpleStringT*)sText)) { View_ShowMessage(view, sTitle, sText); } }
    /// <summary>
    /// Clears every profile, one by one, but only when the flag at doc offset 2308 (set by Doc_SetRealTime,
    /// read by Doc_GetRealTime) is zero. The count is recomputed from the vector's begin and end pointers after
    /// each removal, because Doc_RemoveProfile changes them. Each profile is 12 bytes.
    /// </summary>
    internal unsafe static int View_OnRemoveAllProfiles(CXbtDataRecorderView* view, uint wParam, int lParam)
	{ if (Doc_GetRealTime(*(CXbtDataRecorderDoc**)((nint)view + 84)) == 0) { CXbtDataRecorderDoc* doc = *(CXbtDataRecorderDoc**)((nint)view + 84); std.ProfileVector* profiles = Doc_GetProfiles(doc);
	// Index 0 is removed on every pass. With 3 profiles, the loop runs three times until begin
	// equals end. View_OnAllProfilesRemoved runs even when the vector was already empty, but never
	// in real-time mode.
	if ((uint)((*(int*)((nint)profiles + 16) - *(int*)((nint)profiles + 12)) / 12) > 0u) { do {
	Doc_RemoveProfile(*(CXbtDataRecorderDoc**)((nint)view + 84), 0); doc = *(CXbtDataRecorderDoc**)((nint)view + 84); profiles = Doc_GetProfiles(doc);
	} while ((uint)((*(int*)((nint)profiles + 16) - *(int*)((nint)profiles + 12)) / 12) > 0u); } View_OnAllProfilesRemoved(view); } return 0; }
    /// <summary>
    /// wParam is stored at view offset 292 before the range check, so a negative or too-large index
    /// is still recorded even though nothing is removed. The handler returns 0 in every case and
    /// does nothing in real-time mode.
    /// </summary>
    internal unsafe static int View_OnRemoveProfile(CXbtDataRecorderView* view, uint wParam, int lParam)
	{ if (Doc_GetRealTime(*(CXbtDataRecorderDoc**)((nint)view + 84)) == 0) { *(int*)((nint)view + 292) = (int)wParam; if ((int)wParam >= 0) { std.ProfileVector* items;
	// The bound is the document's profiles (12 bytes each), the vector the profile goes from.
	// Negative and too-large indexes are ignored.
	items = Doc_GetProfiles(*(CXbtDataRecorderDoc**)((nint)view + 84)); if ((int)wParam < (*(int*)((nint)items + 16) - *(int*)((nint)items + 12)) / 12) {
	Doc_RemoveProfile(*(CXbtDataRecorderDoc**)((nint)view + 84), (int)wParam); } } } return 0; }
    /// <summary>
    /// atoi parses the string bound to edit 1204, so "12abc" gives 12 and non-numeric text gives 0.
    /// The value reflects the last data exchange into the view, not the live control.
    /// </summary>
    internal unsafe static int View_GetEdit1204Number(CXbtDataRecorderView* view) { return atoi(GetString((ATL.CSimpleStringT*)((nint)view + 4060))); }
    /// <summary>
    /// Copies the tube fields one by one. The two string members go through CopyStringHandle instead of a raw
    /// copy, and the target is returned so that assignments can be chained.
    /// </summary>
    internal unsafe static CXbtLauncherTube* Tube_Assign(CXbtLauncherTube* target, CXbtLauncherTube* source)
	{ *(int*)((nint)target + 12) = *(int*)((nint)source + 12); *(int*)((nint)target + 16) = *(int*)((nint)source + 16); *(int*)((nint)target + 20) = *(int*)((nint)source + 20); CopyStringHandle((ATL.CStringT*)((nint)target + 24), (ATL.CStringT*)((nint)source + 24));
	CopyStringHandle((ATL.CStringT*)((nint)target + 28), (ATL.CStringT*)((nint)source + 28)); *(float*)((nint)target + 32) = *(float*)((nint)source + 32); *(float*)((nint)target + 36) = *(float*)((nint)source + 36); *(int*)((nint)target + 40) = *(int*)((nint)source + 40); return target; }
    internal unsafe static int View_PreCreateWindow(CXbtDataRecorderView* view, tagCREATESTRUCTA* cs) { return WndPreCreateWindow((CView*)view, cs); }
    /// <summary>
    /// The counter at view offset 240 goes up on each call, and work happens only once it exceeds
    /// 300, so it runs on every 301st call and then resets to 0. The no-data counter is incremented
    /// only when Doc_IsReceivingData returns 0. The periodic check and the field refresh run each
    /// cycle regardless.
    /// </summary>
    internal unsafe static void View_OnTimer(CXbtDataRecorderView* view)
	{ *(int*)((nint)view + 240) = *(int*)((nint)view + 240) + 1; if (*(int*)((nint)view + 240) > 300) { *(int*)((nint)view + 240) = 0; if (Doc_IsReceivingData(*(CXbtDataRecorderDoc**)((nint)view + 84)) == 0) { Doc_IncrementNoDataCollectedCounter(*(CXbtDataRecorderDoc**)((nint)view + 84)); } Doc_PeriodicCheck(*(CXbtDataRecorderDoc**)((nint)view + 84)); View_RefreshFields(view); } }
    /// <summary>
    /// Removes the oldest profiles (index 0) until one fewer than the display limit remain, which
    /// leaves room for one more. Count 10 with limit 10 removes 1, count 12 removes 3, both leaving
    /// 9. A count below the limit changes nothing.
    /// </summary>
    internal unsafe static void View_TrimProfiles(CXbtDataRecorderView* view, int iNumberOfProfilesToDisplay) { int remaining, surplus, profileCount; std.ProfileVector* profiles = Doc_GetProfiles(*(CXbtDataRecorderDoc**)((nint)view + 84)); profileCount = (*(int*)((nint)profiles + 16) - *(int*)((nint)profiles + 12)) / 12;
	// CLinePlot_RemoveAllData runs once before the removals and View_ShowProfiles once after them, not
	// once per removed profile.
	if (profileCount >= iNumberOfProfilesToDisplay) { surplus = profileCount - iNumberOfProfilesToDisplay + 1; if (surplus > 0) { CLinePlot_RemoveAllData(*(CLinePlot**)((nint)view + 260)); if (0 < surplus) { remaining = surplus; do {
	Doc_RemoveProfile(*(CXbtDataRecorderDoc**)((nint)view + 84), 0); remaining--; } while ((uint)remaining > 0u); } View_ShowProfiles(view); } } }
    /// <summary>
    /// Each FXY destroyer passes the same address to a base destroyer through a cast. FXY48303 and
    /// FXY33003 go to CodeTableElem_Destroy, and the rest go to FM94Elem_Destroy.
    /// </summary>
    internal unsafe static void FXY1200_Destroy(FXY1200* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY1201_Destroy(FXY1201* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY48302_Destroy(FXY48302* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY48201_Destroy(FXY48201* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY48300_Destroy(FXY48300* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY48303_Destroy(FXY48303* elem) { CodeTableElem_Destroy((CodeTableElem*)elem); }
    internal unsafe static void FXY33003_Destroy(FXY33003* elem) { CodeTableElem_Destroy((CodeTableElem*)elem); } internal unsafe static void FXY11001_Destroy(FXY11001* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY11002_Destroy(FXY11002* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY12004_Destroy(FXY12004* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY22004_Destroy(FXY22004* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY22031_Destroy(FXY22031* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY22063_Destroy(FXY22063* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY100000_Destroy(FXY100000* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY31200_Destroy(FXY31200* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY22042S_Destroy(FXY22042S* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY7062S_Destroy(FXY7062S* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY1011_Destroy(FXY1011* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY48211_Destroy(FXY48211* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY48216_Destroy(FXY48216* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY5001_Destroy(FXY5001* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY6001_Destroy(FXY6001* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY4001_Destroy(FXY4001* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY4002_Destroy(FXY4002* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY4003_Destroy(FXY4003* elem) { FM94Elem_Destroy((FM94Elem*)elem); } internal unsafe static void FXY4004_Destroy(FXY4004* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    internal unsafe static void FXY4005_Destroy(FXY4005* elem) { FM94Elem_Destroy((FM94Elem*)elem); }
    /// <summary>
    /// If base creation returns -1, that is passed on and View_CreatePlotWindow and View_StartTimer are skipped.
    /// </summary>
    internal unsafe static int View_OnCreate(CXbtDataRecorderView* view, tagCREATESTRUCTA* lpCreateStruct)
	{ if (FormViewOnCreate((CFormView*)view, lpCreateStruct) == -1) { return -1; } View_CreatePlotWindow(view); View_StartTimer(view); return 0; }
    /// <summary>
    /// The span counts whole units from floor(lower at 272) to ceil(upper at 276), inclusive. Lower
    /// 0.3 and upper 20.2 give 21 - 0 + 1 = 22, stored in the division count at 264.
    /// </summary>
    internal unsafe static void View_CalculateAxisDivisions(CXbtDataRecorderView* view) { int span; float upper = *(float*)((nint)view + 276); float upperCeiling = (float)Math.Ceiling(upper);
	float lower = *(float*)((nint)view + 272); span = (int)(upperCeiling - (float)Math.Floor(lower) + 1.0); *(int*)((nint)view + 264) = span;
	// Spans above 16 are roughly halved: an even span gives span/2 - 1 (22 becomes 10), an odd one
	// span/2 (17 becomes 8). Any result of 1 or less, including a negative span from an inverted
	// range, is raised to 2.
	if (span > 16) { if (span % 2 == 0) { *(int*)((nint)view + 264) = span / 2 - 1; } else { *(int*)((nint)view + 264) = span / 2; } }
	if (*(int*)((nint)view + 264) <= 1) { *(int*)((nint)view + 264) = 2; } }
}
