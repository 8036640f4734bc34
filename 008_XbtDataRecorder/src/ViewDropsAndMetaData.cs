/*
 * Reads and writes fields of MFC view, dialog, application, drop and launcher-tube objects at
 * fixed byte offsets from the object pointer. It also holds helpers for several std::vector
 * instantiations and one resistance-to-temperature conversion. Setters take a pointer to the new
 * value and copy it in at once, and string setters pass the source to CopyStringHandle rather than
 * writing bytes. The vector helpers share one layout: a container word at offset 0, an allocator
 * at 8, and begin, end and capacity-end pointers at 12, 16 and 20, with each iterator holding the
 * container word and then a position. Most of the metadata dialog's string setters write members
 * that MetaDataDlg_DoDataExchange binds to controls, so they change what the user sees.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// This clears twelve string fields and sets the int at offset 292 to -1, then calls UpdateData with
	/// 0. Offset 1216 is cleared before 1128.
	/// </summary>
	internal unsafe static void View_ResetFields(CXbtDataRecorderView* view)
	{
		// Each string is emptied in place at its own offset; the fields are 88 bytes apart, except
		// the last step, from 1392 to 1484, which is 92.
		EmptyString((ATL.CSimpleStringT*)((long)view + 512));
		EmptyString((ATL.CSimpleStringT*)((long)view + 600));
		EmptyString((ATL.CSimpleStringT*)((long)view + 688));
		EmptyString((ATL.CSimpleStringT*)((long)view + 776));
		EmptyString((ATL.CSimpleStringT*)((long)view + 864));
		EmptyString((ATL.CSimpleStringT*)((long)view + 952));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1040));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1216));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1128));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1304));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1392));
		EmptyString((ATL.CSimpleStringT*)((long)view + 1484));
		*(int*)((long)view + 292) = -1;
		// UpdateData with 0 is the MFC direction that copies member values out to the controls, so
		// it must come after the clears for the cleared values to reach the screen.
		UpdateData((CWnd*)view, 0);
	}

	/// <summary>
	/// The zoom flag is stored before its address is passed to CLinePlot_SetZoomOn, so the plot sees
	/// the new value 1. View_RepaintPlot runs afterwards.
	/// </summary>
	internal unsafe static void View_ZoomOn(CXbtDataRecorderView* view)
	{
		// Offset 296 is the view's own zoom flag; View_ZoomOff writes the same int, so the two
		// handlers toggle one shared value.
		int* zoomOn = (int*)((long)view + 296);
		*zoomOn = 1;
		CLinePlot_SetZoomOn(*(CLinePlot**)((long)view + 260), zoomOn);
		View_RepaintPlot(view);
	}

	/// <summary>
	/// As with the setter above, the value 0 is written first so CLinePlot_SetZoomOn reads it through
	/// the pointer.
	/// </summary>
	internal unsafe static void View_ZoomOff(CXbtDataRecorderView* view)
	{
		int* zoomOn = (int*)((long)view + 296);
		*zoomOn = 0;
		CLinePlot_SetZoomOn(*(CLinePlot**)((long)view + 260), zoomOn);
		View_RepaintPlot(view);
	}

	/// <summary>
	/// The value is copied out of the caller's int at once, so the pointer only has to stay valid
	/// for this call; offset 404 keeps the copy.
	/// </summary>
	internal unsafe static void View_SetDoRedrop(CXbtDataRecorderView* view, int* bDoRedrop)
	{
		*(int*)((long)view + 404) = *bDoRedrop;
	}

	/// <summary>
	/// UpdateData with 1 is the MFC direction that reads control contents back into the member
	/// variables, the reverse of the 0 used by View_ResetFields. View_ReadControlsSecond below
	/// makes exactly the same call.
	/// </summary>
	internal unsafe static void View_ReadControlsFirst(CXbtDataRecorderView* view)
	{
		UpdateData((CWnd*)view, 1);
	}

	internal unsafe static void View_ReadControlsSecond(CXbtDataRecorderView* view)
	{
		UpdateData((CWnd*)view, 1);
	}

	/// <summary>
	/// This handler goes to View_RedrawPlot, not to View_RepaintPlot, which the zoom handlers use.
	/// </summary>
	internal unsafe static void View_OnRedrawPlot(CXbtDataRecorderView* view)
	{
		View_RedrawPlot(view);
	}

	/// <summary>
	/// This and the eight handlers below each zero one int among offsets 180 to 212, one per 4-byte
	/// slot, and touch nothing else. No UpdateData or redraw follows, so a caller that needs the
	/// screen refreshed must do that itself.
	/// </summary>
	internal unsafe static void View_ClearFlagAt196(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 196) = 0;
	}

	internal unsafe static void View_ClearFlagAt200(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 200) = 0;
	}

	internal unsafe static void View_ClearFlagAt212(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 212) = 0;
	}

	internal unsafe static void View_ClearFlagAt192(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 192) = 0;
	}

	internal unsafe static void View_ClearFlagAt204(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 204) = 0;
	}

	internal unsafe static void View_ClearFlagAt208(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 208) = 0;
	}

	internal unsafe static void View_ClearFlagAt188(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 188) = 0;
	}

	internal unsafe static void View_ClearFlagAt184(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 184) = 0;
	}

	internal unsafe static void View_ClearFlagAt180(CXbtDataRecorderView* view)
	{
		*(int*)((long)view + 180) = 0;
	}

	/// <summary>
	/// The owning document pointer sits at offset 84 of the view; closing goes through that
	/// document, not through the view.
	/// </summary>
	internal unsafe static void View_CloseDocument(CXbtDataRecorderView* view)
	{
		Doc_OnCloseDocument(*(CXbtDataRecorderDoc**)((long)view + 84));
	}

	/// <summary>
	/// Returns the raw int at offset 420 with no translation or range check.
	/// </summary>
	internal unsafe static int View_GetState(CXbtDataRecorderView* view)
	{
		return *(int*)((long)view + 420);
	}

	/// <summary>
	/// This removes the last 12-byte CProfile: it runs Profile_Destroy on it, then moves the end pointer back
	/// by 12 bytes. An empty vector is left untouched.
	/// </summary>
	internal unsafe static void VectorPopBack(std.ProfileVector* vector)
	{
		// Offset 16 is the end pointer and offset 12 the begin pointer. Their byte difference
		// divided by 12 is the element count, so an end 36 bytes past begin means three profiles.
		int last = *(int*)((long)vector + 16);
		if ((last - *(int*)((long)vector + 12)) / 12 != 0)
		{
			CProfile* end = (CProfile*)last;
			CProfile* item = (CProfile*)(last - 12);
			if (item != end)
			{
				do
				{
					Profile_Destroy(item);
					item = (CProfile*)((long)item + 12);
				}
				while (item != end);
			}
			*(int*)((long)vector + 16) += -12;
		}
	}

	/// <summary>
	/// The iterator is two words: the container word copied from offset 0 of the vector, then the
	/// position, which here is the end pointer.
	/// </summary>
	internal unsafe static std.FloatPointConstIterator* VectorEnd(std.FloatPointVector* vector, std.FloatPointConstIterator* iterator)
	{
		t_FLOATPOINT* last = (t_FLOATPOINT*)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		// Begin above end, compared as unsigned addresses, means the vector is inconsistent; that
		// case is reported after the iterator's container word has been zeroed.
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEqual(std.FloatPointIterator* left, std.FloatPointIterator* _Right)
	{
		// An iterator with a zero container word, or two iterators from different containers, is
		// reported through _invalid_parameter_noinfo.
		uint container = (uint)*(int*)left;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		// Only the position words decide the result: two iterators over the same vector at p and p
		// + 8 give true.
		return *(int*)((long)left + 4) != *(int*)((long)_Right + 4);
	}

	internal unsafe static void DeleteOwned(std.PointerHolderK* owner)
	{
		// Each overload frees the object whose address is the holder's first word; the holder's
		// word is not cleared afterwards.
		delete(*(int*)owner);
	}

	internal unsafe static void DeleteOwned(std.PointerHolderL* owner)
	{
		delete(*(int*)owner);
	}

	internal unsafe static void DeleteOwned(std.PointerHolderM* owner)
	{
		delete(*(int*)owner);
	}

	internal unsafe static void DeleteOwned(std.PointerHolderN* owner)
	{
		delete(*(int*)owner);
	}

	internal unsafe static void DeleteOwned(std.PointerHolderO* owner)
	{
		delete(*(int*)owner);
	}

	/// <summary>
	/// The Begin and End helpers for the CodeTable, FM94Elem, FXY22042S, DepTemp and float vectors
	/// follow the FloatPoint VectorEnd above. Each zeroes the container word, checks that begin
	/// does not exceed end, then writes the container word and the chosen pointer.
	/// </summary>
	internal unsafe static std.CodeTableVectorIterator* VectorBegin(std.CodeTableVector* vector, std.CodeTableVectorIterator* iterator)
	{
		CodeTable* first = (CodeTable*)*(int*)((long)vector + 12);
		*(int*)iterator = 0;
		// Begin tests first > end and End tests begin > last, so both check the same ordering from
		// either side.
		if ((uint)first > (uint)*(int*)((long)vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)first;
		return iterator;
	}

	internal unsafe static std.CodeTableVectorIterator* VectorEnd(std.CodeTableVector* vector, std.CodeTableVectorIterator* iterator)
	{
		CodeTable* last = (CodeTable*)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	internal unsafe static std.FM94ElemVectorIterator* VectorBegin(std.FM94ElemVector* vector, std.FM94ElemVectorIterator* iterator)
	{
		// This vector stores pointers (FM94Elem**), so its positions step in 4-byte units.
		FM94Elem** first = (FM94Elem**)*(int*)((long)vector + 12);
		*(int*)iterator = 0;
		if ((uint)first > (uint)*(int*)((long)vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)first;
		return iterator;
	}

	internal unsafe static std.FM94ElemVectorIterator* VectorEnd(std.FM94ElemVector* vector, std.FM94ElemVectorIterator* iterator)
	{
		FM94Elem** last = (FM94Elem**)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	internal unsafe static uint VectorSize(std.FM94ElemVector* vector)
	{
		// The shift by 2 divides the byte span by the 4-byte pointer size, so an end 12 bytes past
		// begin gives 3.
		return (uint)(*(int*)((long)vector + 16) - *(int*)((long)vector + 12) >> 2);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool VectorAllocate(std.FM94ElemVector* vector, uint _Capacity)
	{
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
		// The three pointers are zeroed before this test, so a zero request returns false and
		// leaves an empty vector with no storage.
		if (_Capacity == 0)
		{
			return false;
		}
		// 1073741823 × 4 is the largest byte count that still fits in 32 bits. Any larger request
		// goes to ThrowVectorTooLong instead of overflowing the size.
		if (_Capacity > 1073741823u)
		{
			ThrowVectorTooLong();
		}
		// The allocator lives at offset 8 of the vector. Begin and end both start at the new
		// block, so the vector is empty but has room: _Capacity 5 puts the capacity end 20 bytes
		// past storage.
		FM94Elem** storage = AllocatorAllocate((std.FM94ElemAllocator*)((long)vector + 8), _Capacity);
		*(int*)((long)vector + 12) = (int)storage;
		*(int*)((long)vector + 16) = (int)storage;
		*(int*)((long)vector + 20) = (int)((int)_Capacity * 4 + (long)storage);
		return true;
	}

	internal unsafe static void VectorRelease(std.FM94ElemVector* vector)
	{
		// Only the pointer block is freed; the FM94Elem objects the pointers refer to are not
		// destroyed here, unlike the FXY22042S release below.
		uint storage = (uint)*(int*)((long)vector + 12);
		if (storage != 0)
		{
			delete(storage);
		}
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
	}

	internal unsafe static std.FXY22042SVectorIterator* VectorBegin(std.FXY22042SVector* vector, std.FXY22042SVectorIterator* iterator)
	{
		FXY22042S* first = (FXY22042S*)*(int*)((long)vector + 12);
		*(int*)iterator = 0;
		if ((uint)first > (uint)*(int*)((long)vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)first;
		return iterator;
	}

	internal unsafe static std.FXY22042SVectorIterator* VectorEnd(std.FXY22042SVector* vector, std.FXY22042SVectorIterator* iterator)
	{
		FXY22042S* last = (FXY22042S*)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	internal unsafe static uint VectorSize(std.FXY22042SVector* vector)
	{
		// Elements are 248 bytes, so an end 496 bytes past begin gives 2.
		return (uint)((*(int*)((long)vector + 16) - *(int*)((long)vector + 12)) / 248);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool VectorAllocate(std.FXY22042SVector* vector, uint _Capacity)
	{
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		// 17318416 × 248 = 4294967168 still fits in 32 bits, while one more element would reach
		// 4294967416 and overflow the capacity-end arithmetic.
		if (_Capacity > 17318416u)
		{
			ThrowVectorTooLong();
		}
		// As in the FM94Elem case, begin and end start at the block and the capacity end lies 248
		// bytes per element past it, so 2 elements reserve 496 bytes.
		FXY22042S* storage = AllocatorAllocate((std.FXY22042SAllocator*)((long)vector + 8), _Capacity);
		*(int*)((long)vector + 12) = (int)storage;
		*(int*)((long)vector + 16) = (int)storage;
		*(int*)((long)vector + 20) = (int)((int)_Capacity * 248 + (long)storage);
		return true;
	}

	/// <summary>
	/// Each 248-byte element is destroyed with FM94Elem_Destroy before the block is freed. All three pointers
	/// are zeroed even when no storage was held, so releasing twice does nothing the second time.
	/// </summary>
	internal unsafe static void VectorRelease(std.FXY22042SVector* vector)
	{
		uint storage = (uint)*(int*)((long)vector + 12);
		if (storage != 0)
		{
			FXY22042S* last = (FXY22042S*)*(int*)((long)vector + 16);
			FXY22042S* item = (FXY22042S*)storage;
			if (item != last)
			{
				do
				{
					FM94Elem_Destroy((FM94Elem*)item);
					item = (FXY22042S*)((long)item + 248);
				}
				while (item != last);
			}
			// Offset 12 is read again here and still holds the same block as storage, since the
			// loop above only destroys elements.
			delete(*(int*)((long)vector + 12));
		}
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
	}

	internal unsafe static std.DepTempVectorIterator* VectorBegin(std.DepTempVector* vector, std.DepTempVectorIterator* iterator)
	{
		DepTemp* first = (DepTemp*)*(int*)((long)vector + 12);
		*(int*)iterator = 0;
		if ((uint)first > (uint)*(int*)((long)vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)first;
		return iterator;
	}

	internal unsafe static std.DepTempVectorIterator* VectorEnd(std.DepTempVector* vector, std.DepTempVectorIterator* iterator)
	{
		DepTemp* last = (DepTemp*)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool VectorAllocate(std.DepTempVector* vector, uint _Capacity)
	{
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		// 536870911 × 8 = 4294967288 is the largest multiple of the 8-byte element size below
		// 2^32; 536870912 × 8 would be exactly 2^32 and wrap.
		if (_Capacity > 536870911u)
		{
			ThrowVectorTooLong();
		}
		// The capacity end is 8 bytes per element past storage, so _Capacity 4 reserves 32 bytes.
		DepTemp* storage = AllocatorAllocate((std.DepTempAllocator*)((long)vector + 8), _Capacity);
		*(int*)((long)vector + 12) = (int)storage;
		*(int*)((long)vector + 16) = (int)storage;
		*(int*)((long)vector + 20) = (int)((int)_Capacity * 8 + (long)storage);
		return true;
	}

	internal unsafe static void VectorRelease(std.DepTempVector* vector)
	{
		// DepTemp elements get no per-element destroy step. The block is freed and the pointers
		// zeroed, so a second release finds 0 and frees nothing.
		uint storage = (uint)*(int*)((long)vector + 12);
		if (storage != 0)
		{
			delete(storage);
		}
		*(int*)((long)vector + 12) = 0;
		*(int*)((long)vector + 16) = 0;
		*(int*)((long)vector + 20) = 0;
	}

	internal unsafe static std.FloatVectorIterator* VectorBegin(std.FloatVector* vector, std.FloatVectorIterator* iterator)
	{
		float* first = (float*)*(int*)((long)vector + 12);
		*(int*)iterator = 0;
		if ((uint)first > (uint)*(int*)((long)vector + 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)first;
		return iterator;
	}

	internal unsafe static std.FloatVectorIterator* VectorEnd(std.FloatVector* vector, std.FloatVectorIterator* iterator)
	{
		float* last = (float*)*(int*)((long)vector + 16);
		*(int*)iterator = 0;
		if ((uint)*(int*)((long)vector + 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((long)iterator + 4) = (int)last;
		return iterator;
	}

	internal unsafe static void AllocatorDeallocate(std.FM94ElemAllocator* allocator, FM94Elem** _Ptr, uint count)
	{
		// The whole block goes straight to delete, and the four overloads below do the same. No
		// element is destroyed here; element destruction is a separate step, as in
		// VectorDestroyRange.
		delete((void*)_Ptr);
	}

	/// <summary>
	/// This runs FM94Elem_Destroy on every 248-byte element in [_First, _Last) but frees no memory. An empty
	/// range does nothing.
	/// </summary>
	internal unsafe static void VectorDestroyRange(std.FXY22042SVector* vector, FXY22042S* _First, FXY22042S* _Last)
	{
		// A range of 496 bytes calls FM94Elem_Destroy twice, at _First and at _First + 248. The
		// span must be a whole number of 248-byte steps for the loop to meet _Last.
		FXY22042S* item = _First;
		if (_First != _Last)
		{
			do
			{
				FM94Elem_Destroy((FM94Elem*)item);
				item = (FXY22042S*)((long)item + 248);
			}
			while (item != _Last);
		}
	}

	internal unsafe static void AllocatorDeallocate(std.FXY22042SAllocator* allocator, FXY22042S* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void AllocatorDeallocate(std.DepTempAllocator* allocator, DepTemp* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void AllocatorDeallocate(std.FloatPointAllocator* allocator, t_FLOATPOINT* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void AllocatorDeallocate(std.ProfilePointAllocator* allocator, t_PROFILEPOINT* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// The forward_iterator_tag only selects the insertion path inside VectorInsertForward. It carries no data.
	/// </summary>
	internal unsafe static void VectorInsertRange(std.FloatPointVector* vector, std.FloatPointIterator _Where, std.FloatPointConstIterator _First, std.FloatPointConstIterator _Last)
	{
		std.forward_iterator_tag forward_iterator_tag = default(std.forward_iterator_tag);
		VectorInsertForward(vector, _Where, _First, _Last, forward_iterator_tag);
	}

	internal unsafe static CProfile* CopyProfilesBackward(CProfile* _First, CProfile* _Last, CProfile* _Dest)
	{
		// The result is where the copied range starts: _Dest minus the element count times 12. For
		// three profiles (36 bytes) and _Dest equal to _Last + 12, the copy lands at _First + 12.
		CProfile* destBegin = (CProfile*)((long)_Dest - ((long)_Last - (long)_First) / 12 * 12);
		CProfile* source = _Last;
		if (_First != _Last)
		{
			// Each destination is its source address shifted by the fixed distance _Dest - _Last.
			// Copying from the last element backwards means an overlapping destination further
			// along does not overwrite a source before it is read.
			long offset = (long)_Dest - (long)_Last;
			do
			{
				// The pointer is stepped back before use, so the first copy is of the element at
				// _Last - 12 and the last is of _First.
				source = (CProfile*)((long)source - 12);
				Profile_Assign((CProfile*)(offset + (long)source), source);
			}
			while (source != _First);
		}
		return destBegin;
	}

	internal unsafe static void ConstructProfile(std.ProfileAllocator* allocator, CProfile* _Ptr, CProfile* _Val)
	{
		CProfile* target = _Ptr;
		void* memory = _Ptr;
		bool constructed = false;
		try
		{
			// A null _Ptr skips construction yet still counts as success, so nothing is freed for
			// it.
			if (_Ptr != null)
			{
				Profile_CProfile(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			// The memory is released only when Profile_CProfile throws. A normal return leaves ownership with
			// the container.
			if (!constructed)
			{
				delete((void*)target, memory);
			}
		}
	}

	/// <summary>
	/// Strings are emptied in place and numeric fields zeroed. Offsets 16 and 28 are ints cleared
	/// between the strings, and offsets 60 and 72 are the floats that Drop_Get700m and Drop_GetSST
	/// read back.
	/// </summary>
	internal unsafe static void Drop_Reset(CXbtDrop* drop)
	{
		EmptyString((ATL.CSimpleStringT*)((long)drop + 12));
		*(int*)((long)drop + 16) = 0;
		EmptyString((ATL.CSimpleStringT*)((long)drop + 20));
		*(int*)((long)drop + 24) = 0;
		*(int*)((long)drop + 28) = 0;
		*(int*)((long)drop + 32) = 0;
		EmptyString((ATL.CSimpleStringT*)((long)drop + 36));
		EmptyString((ATL.CSimpleStringT*)((long)drop + 40));
		EmptyString((ATL.CSimpleStringT*)((long)drop + 44));
		EmptyString((ATL.CSimpleStringT*)((long)drop + 48));
		EmptyString((ATL.CSimpleStringT*)((long)drop + 52));
		EmptyString((ATL.CSimpleStringT*)((long)drop + 56));
		*(float*)((long)drop + 60) = 0f;
		EmptyString((ATL.CSimpleStringT*)((long)drop + 64));
		*(int*)((long)drop + 68) = 0;
		*(float*)((long)drop + 72) = 0f;
		*(int*)((long)drop + 76) = 0;
	}

	/// <summary>
	/// Each getter below returns the stored field directly, with no check; each setter copies the
	/// value out of the caller's pointer at once.
	/// </summary>
	internal unsafe static int Drop_GetLaunchNo(CXbtDrop* drop)
	{
		return *(int*)((long)drop + 24);
	}

	internal unsafe static void Drop_SetLaunchNo(CXbtDrop* drop, int* iLaunchNo)
	{
		*(int*)((long)drop + 24) = *iLaunchNo;
	}

	internal unsafe static int Drop_GetTubeNo(CXbtDrop* drop)
	{
		return *(int*)((long)drop + 32);
	}

	internal unsafe static void Drop_SetTubeNo(CXbtDrop* drop, int* iTubeNo)
	{
		*(int*)((long)drop + 32) = *iTubeNo;
	}

	/// <summary>
	/// String fields are assigned through CopyStringHandle, the same call every string setter in
	/// this file uses, rather than by writing the pointer word.
	/// </summary>
	internal unsafe static void Drop_SetDate(CXbtDrop* drop, ATL.CStringT* sDate)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 36), sDate);
	}

	internal unsafe static void Drop_SetTime(CXbtDrop* drop, ATL.CStringT* sTime)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 40), sTime);
	}

	internal unsafe static void Drop_SetLatitude(CXbtDrop* drop, ATL.CStringT* sLatitude)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 44), sLatitude);
	}

	internal unsafe static void Drop_SetLongitude(CXbtDrop* drop, ATL.CStringT* sLongitude)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 48), sLongitude);
	}

	internal unsafe static void Drop_SetEdited(CXbtDrop* drop, ATL.CStringT* sEdited)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 52), sEdited);
	}

	/// <summary>
	/// Returns 0 after Drop_Reset until Drop_Set700m stores a value.
	/// </summary>
	internal unsafe static float Drop_Get700m(CXbtDrop* drop)
	{
		return *(float*)((long)drop + 60);
	}

	internal unsafe static void Drop_Set700m(CXbtDrop* drop, float* f700m)
	{
		*(float*)((long)drop + 60) = *f700m;
	}

	internal unsafe static void Drop_SetCheckProf(CXbtDrop* drop, ATL.CStringT* sCheckProf)
	{
		CopyStringHandle((ATL.CStringT*)((long)drop + 64), sCheckProf);
	}

	internal unsafe static int Drop_GetNavNo(CXbtDrop* drop)
	{
		return *(int*)((long)drop + 68);
	}

	internal unsafe static void Drop_SetNavNo(CXbtDrop* drop, int* iNavNo)
	{
		*(int*)((long)drop + 68) = *iNavNo;
	}

	internal unsafe static float Drop_GetSST(CXbtDrop* drop)
	{
		return *(float*)((long)drop + 72);
	}

	internal unsafe static void Drop_SetSST(CXbtDrop* drop, float* fSST)
	{
		*(float*)((long)drop + 72) = *fSST;
	}

	/// <summary>
	/// Offset 76 is kept as a plain int, so any nonzero value a caller writes is kept as is;
	/// Drop_Reset puts it back to 0.
	/// </summary>
	internal unsafe static int Drop_GetTransmitted(CXbtDrop* drop)
	{
		return *(int*)((long)drop + 76);
	}

	internal unsafe static void Drop_SetTransmitted(CXbtDrop* drop, int* bTransmitted)
	{
		*(int*)((long)drop + 76) = *bTransmitted;
	}

	/// <summary>
	/// Input below 3200 is treated as 3200 and input above 18600 as 18600. Out-of-range readings
	/// therefore give the temperature at the nearer limit instead of an extrapolated one.
	/// </summary>
	internal unsafe static double ResistanceToTemperature(double* dInputResistance)
	{
		double resistance = *dInputResistance;
		if (resistance < 3200.0)
		{
			resistance = 3200.0;
		}
		else if (resistance > 18600.0)
		{
			resistance = 18600.0;
		}
		double logResistance = Math.Log(resistance);
		// With L the natural log of the clamped resistance, the result is 1 / (0.001290123 +
		// 0.00023322529·L + 4.5791293E-07·L² + 7.1625593E-08·L³), a kelvin value, minus 273.15 to
		// give degrees Celsius. For 10000, L ≈ 9.2103 and the sum ≈ 0.0035330, so the result is ≈
		// 283.04 − 273.15 ≈ 9.9. All the terms grow with L, so higher resistance gives a lower
		// temperature.
		return 1.0 / (logResistance * 4.5791293E-07 * logResistance + (logResistance * 0.00023322529 + 0.001290123) + logResistance * 7.1625593E-08 * logResistance * logResistance) - 273.15;
	}

	internal unsafe static int Tube_GetAutoLauncherNo(CXbtLauncherTube* tube)
	{
		// The tube accessors read and write fixed slots from offset 12 to 40; as with the drop,
		// setters copy through the caller's pointer at once.
		return *(int*)((long)tube + 12);
	}

	internal unsafe static void Tube_SetAutoLauncherNo(CXbtLauncherTube* tube, int* iAutoLauncherNo)
	{
		*(int*)((long)tube + 12) = *iAutoLauncherNo;
	}

	internal unsafe static int Tube_GetPinNumber(CXbtLauncherTube* tube)
	{
		return *(int*)((long)tube + 16);
	}

	internal unsafe static void Tube_SetPinNumber(CXbtLauncherTube* tube, int* iPinNumber)
	{
		*(int*)((long)tube + 16) = *iPinNumber;
	}

	internal unsafe static void Tube_SetProbeSerialNumber(CXbtLauncherTube* tube, ATL.CStringT* sProbeSerialNumber)
	{
		CopyStringHandle((ATL.CStringT*)((long)tube + 24), sProbeSerialNumber);
	}

	internal unsafe static void Tube_SetProbeManufactureDate(CXbtLauncherTube* tube, ATL.CStringT* sProbeManufactureDate)
	{
		CopyStringHandle((ATL.CStringT*)((long)tube + 28), sProbeManufactureDate);
	}

	internal unsafe static int Tube_GetProbeType(CXbtLauncherTube* tube)
	{
		return *(int*)((long)tube + 20);
	}

	internal unsafe static void Tube_SetProbeType(CXbtLauncherTube* tube, int* iProbeType)
	{
		*(int*)((long)tube + 20) = *iProbeType;
	}

	internal unsafe static float Tube_GetResistance(CXbtLauncherTube* tube)
	{
		return *(float*)((long)tube + 32);
	}

	internal unsafe static void Tube_SetResistance(CXbtLauncherTube* tube, float* fResistance)
	{
		*(float*)((long)tube + 32) = *fResistance;
	}

	internal unsafe static float Tube_GetMaxDepth(CXbtLauncherTube* tube)
	{
		return *(float*)((long)tube + 36);
	}

	internal unsafe static void Tube_SetMaxDepth(CXbtLauncherTube* tube, float* fMaxDepth)
	{
		*(float*)((long)tube + 36) = *fMaxDepth;
	}

	internal unsafe static CXbtLauncherTube.EXbtTubeState Tube_GetState(CXbtLauncherTube* tube)
	{
		// The state is kept as a plain int at offset 40 and cast on the way out, so any int
		// written there comes back as that enum value whether or not it names a member.
		return (CXbtLauncherTube.EXbtTubeState)(*(int*)((long)tube + 40));
	}

	internal unsafe static void Tube_SetState(CXbtLauncherTube* tube, CXbtLauncherTube.EXbtTubeState* eXbtTubeState)
	{
		*(int*)((long)tube + 40) = *(int*)eXbtTubeState;
	}

	internal unsafe static CRuntimeClass* MetaDataDlg_GetBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal unsafe static void MetaDataDlg_DoDataExchange(CXbtMetaDataDlg* dialog, CDataExchange* pDX)
	{
		// Each control ID is first tied to a CWnd member with DDX_Control, then its text or check
		// state is exchanged with a member field where it has one. MFC moves the data in the
		// direction set on pDX, so the same calls both fill the controls and read them back.
		DDX_Control(pDX, 1232, (CWnd*)((long)dialog + 216));
		DDX_Control(pDX, 1025, (CWnd*)((long)dialog + 316));
		DDX_Control(pDX, 1066, (CWnd*)((long)dialog + 416));
		CXbtMetaDataDlg* latDegrees = (CXbtMetaDataDlg*)((long)dialog + 500);
		DDX_Text(pDX, 1066, (ATL.CStringT*)latDegrees);
		// DDV_MaxChars limits this string to 2 characters. The other limits are 5 for the member
		// at 588, 3 at 764, 5 at 852 and 7 at 1028.
		DDV_MaxChars(pDX, (ATL.CStringT*)latDegrees, 2);
		DDX_Control(pDX, 1067, (CWnd*)((long)dialog + 504));
		CXbtMetaDataDlg* latMinutes = (CXbtMetaDataDlg*)((long)dialog + 588);
		DDX_Text(pDX, 1067, (ATL.CStringT*)latMinutes);
		DDV_MaxChars(pDX, (ATL.CStringT*)latMinutes, 5);
		DDX_Control(pDX, 1068, (CWnd*)((long)dialog + 592));
		DDX_Text(pDX, 1068, (ATL.CStringT*)((long)dialog + 676));
		DDX_Control(pDX, 1069, (CWnd*)((long)dialog + 680));
		CXbtMetaDataDlg* lonDegrees = (CXbtMetaDataDlg*)((long)dialog + 764);
		DDX_Text(pDX, 1069, (ATL.CStringT*)lonDegrees);
		DDV_MaxChars(pDX, (ATL.CStringT*)lonDegrees, 3);
		DDX_Control(pDX, 1070, (CWnd*)((long)dialog + 768));
		CXbtMetaDataDlg* lonMinutes = (CXbtMetaDataDlg*)((long)dialog + 852);
		DDX_Text(pDX, 1070, (ATL.CStringT*)lonMinutes);
		DDV_MaxChars(pDX, (ATL.CStringT*)lonMinutes, 5);
		DDX_Control(pDX, 1071, (CWnd*)((long)dialog + 856));
		DDX_Text(pDX, 1071, (ATL.CStringT*)((long)dialog + 940));
		DDX_Control(pDX, 1073, (CWnd*)((long)dialog + 944));
		CXbtMetaDataDlg* serialNumber = (CXbtMetaDataDlg*)((long)dialog + 1028);
		DDX_Text(pDX, 1073, (ATL.CStringT*)serialNumber);
		DDV_MaxChars(pDX, (ATL.CStringT*)serialNumber, 7);
		DDX_Control(pDX, 1074, (CWnd*)((long)dialog + 1032));
		// Control 1063 is a check box whose state is exchanged with the int at offset 212, the
		// same field that MetaDataDlg_SetManualEntry writes.
		DDX_Control(pDX, 1063, (CWnd*)((long)dialog + 128));
		DDX_Check(pDX, 1063, (int*)((long)dialog + 212));
		DDX_Control(pDX, 1080, (CWnd*)((long)dialog + 1132));
		DDX_Text(pDX, 1080, (ATL.CStringT*)((long)dialog + 1216));
		DDX_Control(pDX, 1081, (CWnd*)((long)dialog + 1220));
		DDX_Text(pDX, 1081, (ATL.CStringT*)((long)dialog + 1304));
		DDX_Control(pDX, 1083, (CWnd*)((long)dialog + 1308));
		DDX_Text(pDX, 1083, (ATL.CStringT*)((long)dialog + 1392));
		DDX_Control(pDX, 1086, (CWnd*)((long)dialog + 1396));
		DDX_Text(pDX, 1086, (ATL.CStringT*)((long)dialog + 1480));
		DDX_Control(pDX, 1089, (CWnd*)((long)dialog + 1484));
		DDX_Text(pDX, 1089, (ATL.CStringT*)((long)dialog + 1568));
		DDX_Control(pDX, 1091, (CWnd*)((long)dialog + 1572));
		DDX_Text(pDX, 1091, (ATL.CStringT*)((long)dialog + 1656));
		DDX_Control(pDX, 1093, (CWnd*)((long)dialog + 1660));
		DDX_Text(pDX, 1093, (ATL.CStringT*)((long)dialog + 1744));
		DDX_Control(pDX, 1094, (CWnd*)((long)dialog + 1748));
		DDX_Text(pDX, 1094, (ATL.CStringT*)((long)dialog + 1832));
		// Control 1072 is only attached as the CWnd member at offset 1836; no value is exchanged
		// for it.
		DDX_Control(pDX, 1072, (CWnd*)((long)dialog + 1836));
		DDX_Control(pDX, 1204, (CWnd*)((long)dialog + 1924));
		DDX_Text(pDX, 1204, (ATL.CStringT*)((long)dialog + 2008));
	}

	internal unsafe static AFX_MSGMAP* MetaDataDlg_GetMessageMap(CXbtMetaDataDlg* dialog)
	{
		return MetaDataDlg_MessageMap();
	}

	/// <summary>
	/// Offsets 120 and 124 hold the two editing flags; 124 is the one
	/// MetaDataDlg_IsPositionComplete checks.
	/// </summary>
	internal unsafe static void MetaDataDlg_SetEditingExistingProfile(CXbtMetaDataDlg* dialog, int* bEditingExistingProfile)
	{
		*(int*)((long)dialog + 120) = *bEditingExistingProfile;
	}

	internal unsafe static void MetaDataDlg_SetEditingMultipleProfiles(CXbtMetaDataDlg* dialog, int* bEditingMultipleProfiles)
	{
		*(int*)((long)dialog + 124) = *bEditingMultipleProfiles;
	}

	internal unsafe static void MetaDataDlg_SetManualEntry(CXbtMetaDataDlg* dialog, int* bManualEntry)
	{
		*(int*)((long)dialog + 212) = *bManualEntry;
	}

	internal unsafe static void MetaDataDlg_SetLatDD(CXbtMetaDataDlg* dialog, ATL.CStringT* sLatDD)
	{
		// This and most of the setters below write members that DoDataExchange binds to controls
		// (500 to 1066, 588 to 1067 and so on). The stored text therefore appears in the dialog
		// the next time data is pushed out to the controls.
		CopyStringHandle((ATL.CStringT*)((long)dialog + 500), sLatDD);
	}

	internal unsafe static void MetaDataDlg_SetLatMMMM(CXbtMetaDataDlg* dialog, ATL.CStringT* sLatMMMM)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 588), sLatMMMM);
	}

	internal unsafe static void MetaDataDlg_SetLatDir(CXbtMetaDataDlg* dialog, ATL.CStringT* sLatDir)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 676), sLatDir);
	}

	internal unsafe static void MetaDataDlg_SetLonDDD(CXbtMetaDataDlg* dialog, ATL.CStringT* sLonDDD)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 764), sLonDDD);
	}

	internal unsafe static void MetaDataDlg_SetLonMMMM(CXbtMetaDataDlg* dialog, ATL.CStringT* sLonMMMM)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 852), sLonMMMM);
	}

	internal unsafe static void MetaDataDlg_SetLonDir(CXbtMetaDataDlg* dialog, ATL.CStringT* sLonDir)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 940), sLonDir);
	}

	internal unsafe static void MetaDataDlg_SetShipSpeed(CXbtMetaDataDlg* dialog, ATL.CStringT* sShipSpeed)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1392), sShipSpeed);
	}

	internal unsafe static void MetaDataDlg_SetShipDirection(CXbtMetaDataDlg* dialog, ATL.CStringT* sShipDirection)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1480), sShipDirection);
	}

	internal unsafe static void MetaDataDlg_SetProbeSerialNumber(CXbtMetaDataDlg* dialog, ATL.CStringT* sProbeSerialNumber)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1028), sProbeSerialNumber);
	}

	internal unsafe static void MetaDataDlg_SetProbeManufactureDate(CXbtMetaDataDlg* dialog, ATL.CStringT* sProbeManufactureDate)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 2120), sProbeManufactureDate);
	}

	internal unsafe static void MetaDataDlg_SetTotalWaterDepth(CXbtMetaDataDlg* dialog, ATL.CStringT* sTotalWaterDepth)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1216), sTotalWaterDepth);
	}

	internal unsafe static void MetaDataDlg_SetCurrentSpeed(CXbtMetaDataDlg* dialog, ATL.CStringT* sCurrentSpeed)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1744), sCurrentSpeed);
	}

	internal unsafe static void MetaDataDlg_SetCurrentDirection(CXbtMetaDataDlg* dialog, ATL.CStringT* sCurrentDirection)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1832), sCurrentDirection);
	}

	internal unsafe static void MetaDataDlg_SetFileName(CXbtMetaDataDlg* dialog, ATL.CStringT* sFileName)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 1920), sFileName);
	}

	internal unsafe static void MetaDataDlg_SetLaunchHeight(CXbtMetaDataDlg* dialog, ATL.CStringT* sLaunchHeight)
	{
		CopyStringHandle((ATL.CStringT*)((long)dialog + 2008), sLaunchHeight);
	}

	/// <summary>
	/// Returns 1 when the position may be accepted. Editing several profiles at once (offset 124)
	/// always passes. Otherwise, any one of the six latitude and longitude strings that IsStringEmpty reports
	/// on makes it 0.
	/// </summary>
	internal unsafe static int MetaDataDlg_IsPositionComplete(CXbtMetaDataDlg* dialog)
	{
		int result = 1;
		// The || chain stops at the first string IsStringEmpty flags, so no later string is
		// inspected once one fails.
		if (*(int*)((long)dialog + 124) == 0 && (IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 500)) || IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 588)) || IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 676)) || IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 764)) || IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 852)) || IsStringEmpty((ATL.CSimpleStringT*)((long)dialog + 940))))
		{
			result = 0;
		}
		return result;
	}

	internal unsafe static void MetaDataDlg_OnDateChange(CXbtMetaDataDlg* dialog, tagNMHDR* pNMHDR, int* pResult)
	{
		// The date control at offset 216, bound to control 1232 above, is read into the CTime at
		// offset 2096, and the notification result is set to 0.
		DateTimeGetTime((CDateTimeCtrl*)((long)dialog + 216), (ATL.CTime*)((long)dialog + 2096));
		*pResult = 0;
	}

	internal unsafe static void MetaDataDlg_OnTimeChange(CXbtMetaDataDlg* dialog, tagNMHDR* pNMHDR, int* pResult)
	{
		// The time control at offset 316 (control 1025) is read in the same way, into a separate
		// CTime at offset 2104.
		DateTimeGetTime((CDateTimeCtrl*)((long)dialog + 316), (ATL.CTime*)((long)dialog + 2104));
		*pResult = 0;
	}

	internal unsafe static HINSTANCE__* AfxGetInstanceHandle()
	{
		// The instance handle is the word at offset 8 of the module state that AfxGetModuleState
		// returns.
		return (HINSTANCE__*)*(int*)((long)AfxGetModuleState() + 8);
	}

	internal unsafe static void Wnd_DragAcceptFiles(CWnd* wnd, int bAccept)
	{
		// The window handle is read from offset 32 of the CWnd and passed to the Win32
		// DragAcceptFiles together with the flag.
		DragAcceptFiles(*(int*)((long)wnd + 32), bAccept);
	}

	internal unsafe static CXbtAdminDataProvider* App_GetAdminDataProvider(CXbtDataRecorderApp* app)
	{
		// The application keeps its six provider pointers in consecutive 4-byte slots from 252 to
		// 272, with the database provider at 252, before the admin provider at 256. Each getter
		// returns the stored pointer with no null check.
		return (CXbtAdminDataProvider*)*(int*)((long)app + 256);
	}

	internal unsafe static CXbtDatabaseDataProvider* App_GetDatabaseDataProvider(CXbtDataRecorderApp* app)
	{
		return (CXbtDatabaseDataProvider*)*(int*)((long)app + 252);
	}

	internal unsafe static CBathymetryProvider* App_GetBathymetryProvider(CXbtDataRecorderApp* app)
	{
		return (CBathymetryProvider*)*(int*)((long)app + 260);
	}

	internal unsafe static CCruiseReportProvider* App_GetCruiseReportProvider(CXbtDataRecorderApp* app)
	{
		return (CCruiseReportProvider*)*(int*)((long)app + 264);
	}

	internal unsafe static CClimatologyProvider* App_GetClimatologyProvider(CXbtDataRecorderApp* app)
	{
		return (CClimatologyProvider*)*(int*)((long)app + 268);
	}

	internal unsafe static CBUFRTablesDataProvider* App_GetBUFRTablesDataProvider(CXbtDataRecorderApp* app)
	{
		return (CBUFRTablesDataProvider*)*(int*)((long)app + 272);
	}

	internal unsafe static CIniFile.section* SectionVectorAt(std.SectionVector* vector, uint _Pos)
	{
		// The element count is the byte span divided by 72, and _Pos is checked against it as
		// unsigned, so 3 sections (216 bytes) allow _Pos 0 to 2.
		if (_Pos >= (uint)((*(int*)((long)vector + 16) - *(int*)((long)vector + 12)) / 72))
		{
			_invalid_parameter_noinfo();
		}
		// The address is begin plus _Pos × 72, so _Pos 2 points 144 bytes in.
		return (CIniFile.section*)((int)(_Pos * 72u) + *(int*)((long)vector + 12));
	}
}
