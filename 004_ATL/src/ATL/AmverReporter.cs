/*
 * Declares fixed-size value types that mirror native C++ objects, such as strings, INI sections,
 * pointer holders and navigation input, together with Module1 helpers that read and write those
 * objects at fixed byte offsets. Most of these structs hand their copy and destroy hooks to
 * Module1 routines, so the lifetime of each object stays with native code. Module1 also converts
 * inches and points to pixels, manages GDI and picture handles, grows MFC-style arrays and parses
 * tokens. Its SQLite helpers depend on SetConnectionString running first, because
 * TryOpenConnection and ExecuteQuery read the connection string it stores in a GC handle.
 */
using Microsoft.VisualC;
using CrtImplementationDetails;
using System;
using System.Data;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// ATL/MFC's CString (stubs/CString.cs): four bytes per slot; the token and string-array
    /// accessors index slots as nIndex * 4 from the array's data pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CStringT
    {
        [SpecialName]
        public unsafe static void CopyConstruct(CStringT* item, CStringT* other)
        {
            // Copying is done by ConstructStringHandle, which builds item from other rather than
            // copying the four raw bytes.
            Module1.ConstructStringHandle(item, other);
        }

        [SpecialName]
        public unsafe static void Destruct(CStringT* item)
        {
            // The string's storage is released through DestroyStringHandle; after this call the
            // slot must not be read.
            Module1.DestroyStringHandle(item);
        }
    }
}
/// <summary>
/// Each section value is 72 bytes and holds three 24-byte entry vectors at offsets 0, 24 and 48,
/// which CopySectionsForward and CopySectionsBackward copy one at a time.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 116)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[UnsafeValueType]
[NativeCppClass]
internal struct CIniFile
{
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [DebugInfoInPDB]
    [MiscellaneousBits(65)]
    [NativeCppClass]
    internal struct section
    {
        [SpecialName]
        public unsafe static void Destruct(section* item)
        {
            // DestroySection tears down the three entry vectors that the section holds.
            Module1.DestroySection(item);
        }
    }
}
namespace std
{
    /// <summary>
    /// This is a 28-byte string object; copies are built with ConstructStdString and released with
    /// DestroyElement.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct basic_string
    {
        [SpecialName]
        public unsafe static void CopyConstruct(basic_string* item, basic_string* other)
        {
            Module1.ConstructStdString(item, other);
        }

        [SpecialName]
        public unsafe static void Destruct(basic_string* item)
        {
            Module1.DestroyElement(item);
        }
    }
}
/// <summary>
/// Destroying this 8-byte holder goes through ReleaseHolder, the same release path the other 8-byte
/// holders below use.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
internal struct OwnedPointer
{
    [SpecialName]
    public unsafe static void Destruct(OwnedPointer* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct EntryAllocator
    {
        /// <summary>
        /// The body is empty, so a copy of this allocator leaves the destination bytes untouched.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(EntryAllocator* item, EntryAllocator* other)
        {
        }
    }
}
/// <summary>
/// Release goes through ReleaseHolder, the same as OwnedPointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct PointerCell
{
    [SpecialName]
    public unsafe static void Destruct(PointerCell* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct SectionAllocator
    {
        /// <summary>
        /// The body is empty, so copying has no effect on the destination.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(SectionAllocator* item, SectionAllocator* other)
        {
        }
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct HandleRef
{
    [SpecialName]
    public unsafe static void Destruct(HandleRef* item)
    {
        Module1.ReleaseHolder(item);
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
internal struct StreamRef
{
    [SpecialName]
    public unsafe static void Destruct(StreamRef* item)
    {
        Module1.ReleaseHolder(item);
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct StreamCell
{
    [SpecialName]
    public unsafe static void Destruct(StreamCell* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct SlotIteratorA
    {
        /// <summary>
        /// The copy hook has an empty body, so nothing is copied.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(SlotIteratorA* item, SlotIteratorA* other)
        {
        }
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct DateHolder
{
    [SpecialName]
    public unsafe static void Destruct(DateHolder* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct TreeIteratorB
    {
        /// <summary>
        /// The copy hook has an empty body, so nothing is copied.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(TreeIteratorB* item, TreeIteratorB* other)
        {
        }
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TimeHolder
{
    [SpecialName]
    public unsafe static void Destruct(TimeHolder* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CStringAllocator
    {
        /// <summary>
        /// The copy hook has an empty body, so nothing is copied.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(CStringAllocator* item, CStringAllocator* other)
        {
        }
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct BlobSlot
{
    [SpecialName]
    public unsafe static void Destruct(BlobSlot* item)
    {
        Module1.ReleaseHolder(item);
    }
}
/// <summary>
/// Destruct releases the held object through ReleaseHolder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct BlobCell
{
    [SpecialName]
    public unsafe static void Destruct(BlobCell* item)
    {
        Module1.ReleaseHolder(item);
    }
}
namespace std
{
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct TreeIteratorA
    {
        /// <summary>
        /// The copy hook has an empty body, so nothing is copied.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(TreeIteratorA* item, TreeIteratorA* other)
        {
        }
    }
}
/// <summary>
/// This 88-byte record is copied field by field through AssignNavData and torn down through
/// DestroyNavData.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
internal struct INPUT_CALC_NAVDATA
{
    [SpecialName]
    public unsafe static void CopyConstruct(INPUT_CALC_NAVDATA* item, INPUT_CALC_NAVDATA* other)
    {
        Module1.AssignNavData(item, other);
    }

    [SpecialName]
    public unsafe static void Destruct(INPUT_CALC_NAVDATA* item)
    {
        Module1.DestroyNavData(item);
    }
}

internal partial class Module1
{
	/// <summary>
	/// Copies sections from the front, assigning the three entry vectors of each 72-byte element,
	/// and returns the position just past the last one written. For example, copying two sections
	/// moves _Dest forward by 144 bytes.
	/// </summary>
	internal unsafe static CIniFile.section* CopySectionsForward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		// With an empty range nothing is assigned, and _Dest comes back unchanged.
		if (_First != _Last)
		{
			do
			{
				AssignEntryVector((std.EntryVector*)_Dest, (std.EntryVector*)_First);
				AssignEntryVector((std.EntryVector*)((byte*)_Dest + 24), (std.EntryVector*)((byte*)_First + 24));
				AssignEntryVector((std.EntryVector*)((byte*)_Dest + 48), (std.EntryVector*)((byte*)_First + 48));
				_Dest = (CIniFile.section*)((byte*)_Dest + 72);
				_First = (CIniFile.section*)((byte*)_First + 72);
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	/// <summary>
	/// Copies from the back toward the front, so a destination range that overlaps after the source
	/// still reads each element before it is overwritten; returns the first destination element
	/// written.
	/// </summary>
	internal unsafe static CIniFile.section* CopySectionsBackward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		if (_First != _Last)
		{
			do
			{
				// Both pointers step back by one 72-byte element before the assignment, because
				// _Last and _Dest point one past the end of their ranges.
				_Last = (CIniFile.section*)((byte*)_Last - 72);
				_Dest = (CIniFile.section*)((byte*)_Dest - 72);
				AssignEntryVector((std.EntryVector*)_Dest, (std.EntryVector*)_Last);
				AssignEntryVector((std.EntryVector*)((byte*)_Dest + 24), (std.EntryVector*)((byte*)_Last + 24));
				AssignEntryVector((std.EntryVector*)((byte*)_Dest + 48), (std.EntryVector*)((byte*)_Last + 48));
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// A border line keeps its style at offset 8, weight at 12, colour at 16 and a double scale at
	/// 24; the getters below read those fields.
	/// </summary>
	internal unsafe static int GetBorderStyle(CBorderLine* self)
	{
		return *(int*)((byte*)self + 8);
	}

	internal unsafe static int GetBorderWeight(CBorderLine* self)
	{
		return *(int*)((byte*)self + 12);
	}

	internal unsafe static uint GetBorderColor(CBorderLine* self)
	{
		return (uint)*(int*)((byte*)self + 16);
	}

	internal unsafe static double GetBorderScale(CBorderLine* self)
	{
		return *(double*)((byte*)self + 24);
	}

	/// <summary>
	/// Creates a GDI font from the LOGFONTA and attaches the new handle to this font object,
	/// returning whatever AttachGdiHandle reports.
	/// </summary>
	internal unsafe static int AttachFontFromLogFont(CFont* self, tagLOGFONTA* lpLogFont)
	{
		return AttachGdiHandle((CGdiObject*)self, (void*)CreateFontIndirectA(lpLogFont));
	}

	/// <summary>
	/// A column keeps its width as a double at offset 8, its index at 20 and its flags at 44.
	/// </summary>
	internal unsafe static double GetColumnWidth(CColumn* self)
	{
		return *(double*)((byte*)self + 8);
	}

	internal unsafe static int GetColumnIndex(CColumn* self)
	{
		return *(int*)((byte*)self + 20);
	}

	internal unsafe static int GetColumnFlags(CColumn* self)
	{
		return *(int*)((byte*)self + 44);
	}

	/// <summary>
	/// Writes left, top, right and bottom as four consecutive ints and returns the same rect, so
	/// calls can be chained.
	/// </summary>
	internal unsafe static CRect* SetRectCoords(CRect* rect, int l, int t, int r, int b)
	{
		*(int*)rect = l;
		*(int*)((byte*)rect + 4) = t;
		*(int*)((byte*)rect + 8) = r;
		*(int*)((byte*)rect + 12) = b;
		return rect;
	}

	internal unsafe static tagRECT* AsRectStruct(CRect* self)
	{
		return (tagRECT*)self;
	}

	internal unsafe static int CreatePenHandle(PenObject* self, int nPenStyle, int nWidth, uint crColor)
	{
		return AttachGdiHandle((CGdiObject*)self, (void*)CreatePen(nPenStyle, nWidth, crColor));
	}

	/// <summary>
	/// Draws with the device-context handle stored at offset 4, passing the rectangle's left, top,
	/// right and bottom in that order.
	/// </summary>
	internal unsafe static int DrawRectangleOnDc(DeviceContext* self, tagRECT* lpRect)
	{
		return Rectangle(*(int*)((byte*)self + 4), *(int*)lpRect, *(int*)((byte*)lpRect + 4), *(int*)((byte*)lpRect + 8), *(int*)((byte*)lpRect + 12));
	}

	internal unsafe static void DisposeDrawBox(CDrawBox* self)
	{
		DisposeDrawObject((CDrawObject*)self);
	}

	internal unsafe static void ClearTokens(CTokenizer* self)
	{
		DestroyStringArray((CStringArray*)self);
	}

	internal unsafe static void DisposeEllipse(CDrawEllipse* self)
	{
		DisposeDrawObject((CDrawObject*)self);
	}

	internal unsafe static void DisposeField(CDrawField* self)
	{
		DisposeDrawObject((CDrawObject*)self);
	}

	internal unsafe static void SetRectBounds(CRect* self, int x1, int y1, int x2, int y2)
	{
		SetRect((tagRECT*)self, x1, y1, x2, y2);
	}

	/// <summary>
	/// A null object yields a null handle instead of a read; otherwise the result is the handle
	/// stored at offset 4.
	/// </summary>
	internal unsafe static void* GetHandleOrNull(CGdiObject* self)
	{
		int handle;
		if (self == null)
		{
			handle = 0;
		}
		else
		{
			handle = *(int*)((byte*)self + 4);
		}
		return (void*)handle;
	}

	/// <summary>
	/// Passes 60 as the number of bytes GetObjectA may write, so pLogFont must have at least that
	/// much room.
	/// </summary>
	internal unsafe static int FillLogFont(CFont* self, tagLOGFONTA* pLogFont)
	{
		return GetObjectA(*(int*)((byte*)self + 4), 60, (void*)pLogFont);
	}

	internal unsafe static void ResetPageLength(CPageLength* self)
	{
	}

	/// <summary>
	/// The string array lives at offset 200 and its count sits 8 bytes into it. Setting index count
	/// grows the array by one, so the line is appended at the end.
	/// </summary>
	internal unsafe static void AppendGridString(CDrawGrid* self, ATL.CStringT* line)
	{
		SetAtGrow((CStringArray*)((byte*)self + 200), *(int*)((byte*)self + 200 + 8), line);
	}

	internal unsafe static void AppendGridColumn(CDrawGrid* self, CColumn* column)
	{
		// Appends the column to the object array at offset 232, using that array's count as the
		// new index.
		ObArraySetAtGrow((CObArray*)((byte*)self + 232), *(int*)((byte*)self + 232 + 8), (CObject*)column);
	}

	internal unsafe static void ClearGridStrings(CDrawGrid* self)
	{
		// Shrinks the grid's string array to zero items; -1 keeps the array's default grow step.
		StringArraySetSize((CStringArray*)((byte*)self + 200), 0, -1);
	}

	internal unsafe static void AppendFontItem(ObjectHolder* self, CFont* obj)
	{
		// Appends the font to the object array at offset 4 of the holder.
		ObArraySetAtGrow((CObArray*)((byte*)self + 4), *(int*)((byte*)self + 4 + 8), (CObject*)obj);
	}

	internal unsafe static void DisposeLabel(CDrawLabel* self)
	{
		DisposeDrawObject((CDrawObject*)self);
	}

	internal unsafe static void DisposeLine(CDrawLine* self)
	{
		DisposeDrawObject((CDrawObject*)self);
	}

	/// <summary>
	/// Copies only the four value fields at offsets 8 to 31 into the border embedded at offset 48.
	/// The first 8 bytes of the target border are left as they were. The borders at 48, 80 and 112
	/// are 32 bytes apart.
	/// </summary>
	internal unsafe static void SetBorderAt48(CDrawObject* self, CBorderLine* value)
	{
		*(int*)((byte*)self + 48 + 8) = *(int*)((byte*)value + 8);
		*(int*)((byte*)self + 48 + 12) = *(int*)((byte*)value + 12);
		*(int*)((byte*)self + 48 + 16) = *(int*)((byte*)value + 16);
		*(double*)((byte*)self + 48 + 24) = *(double*)((byte*)value + 24);
	}

	internal unsafe static CBorderLine* GetPrimaryBorder(CDrawObject* self)
	{
		return (CBorderLine*)((byte*)self + 80);
	}

	internal unsafe static void SetPrimaryBorder(CDrawObject* self, CBorderLine* value)
	{
		*(int*)((byte*)self + 80 + 8) = *(int*)((byte*)value + 8);
		*(int*)((byte*)self + 80 + 12) = *(int*)((byte*)value + 12);
		*(int*)((byte*)self + 80 + 16) = *(int*)((byte*)value + 16);
		*(double*)((byte*)self + 80 + 24) = *(double*)((byte*)value + 24);
	}

	internal unsafe static CBorderLine* GetSecondaryBorder(CDrawObject* self)
	{
		return (CBorderLine*)((byte*)self + 112);
	}

	internal unsafe static void SetSecondaryBorder(CDrawObject* self, CBorderLine* value)
	{
		*(int*)((byte*)self + 112 + 8) = *(int*)((byte*)value + 8);
		*(int*)((byte*)self + 112 + 12) = *(int*)((byte*)value + 12);
		*(int*)((byte*)self + 112 + 16) = *(int*)((byte*)value + 16);
		*(double*)((byte*)self + 112 + 24) = *(double*)((byte*)value + 24);
	}

	internal unsafe static void SetCharset(CDrawObject* self, int charset)
	{
		*(int*)((byte*)self + 184) = charset;
	}

	internal unsafe static void SetFlagsValue(CDrawObject* self, int value)
	{
		*(int*)((byte*)self + 160) = value;
	}

	internal unsafe static uint GetColorValue(CDrawObject* self)
	{
		return (uint)*(int*)((byte*)self + 176);
	}

	internal unsafe static void SetColorValue(CDrawObject* self, uint value)
	{
		*(int*)((byte*)self + 176) = (int)value;
	}

	internal unsafe static void SetJustification(CDrawObject* self, int justification)
	{
		*(int*)((byte*)self + 180) = justification;
	}

	internal unsafe static void ResetDrawState(CDrawObject* self)
	{
	}

	/// <summary>
	/// Any DIB already held at offset 204 is unlocked and freed before the new one is stored. A
	/// null hdib is stored as well, which leaves the picture empty.
	/// </summary>
	internal unsafe static void SetPictureDib(CDrawPicture* self, void* hdib)
	{
		uint current = (uint)*(int*)((byte*)self + 204);
		if (current != 0)
		{
			GlobalUnlock(current);
			GlobalFree(*(int*)((byte*)self + 204));
		}
		*(int*)((byte*)self + 204) = (int)hdib;
	}

	/// <summary>
	/// Unlike SetPictureDib, this zeroes the slot after freeing it, so a null bitmap leaves 0
	/// behind instead of a freed handle. A non-null bitmap is converted to a DIB with DDBToDIB.
	/// </summary>
	internal unsafe static void SetPictureBitmap(CDrawPicture* self, HBITMAP__* hbmp)
	{
		uint current = (uint)*(int*)((byte*)self + 204);
		if (current != 0)
		{
			GlobalUnlock(current);
			GlobalFree(*(int*)((byte*)self + 204));
			*(int*)((byte*)self + 204) = 0;
		}
		if (hbmp != null)
		{
			*(int*)((byte*)self + 204) = DDBToDIB(hbmp);
		}
	}

	/// <summary>
	/// Checks nIndex against the count at offset 8 and, when it is in range, adds nIndex * 4 to the
	/// data pointer at offset 4. For example, index 2 maps to data + 8. Any index outside the range
	/// throws.
	/// </summary>
	internal unsafe static ATL.CStringT* GetStringAt(CStringArray* self, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((byte*)self + 8))
		{
			return (ATL.CStringT*)(nIndex * 4 + *(int*)((byte*)self + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// A negative index is clamped to 0. An index below the count at offset 12, which is the size
	/// field of the array at offset 4, inserts the object there; any larger index appends it. For
	/// example, with 3 items an index of 7 places the object at 3.
	/// </summary>
	internal unsafe static void InsertContainer(CContainerArray* self, int index, CContainer* obj)
	{
		if (index < 0)
		{
			index = 0;
		}
		if (index < *(int*)((byte*)self + 12))
		{
			ObArrayInsertAt((CObArray*)((byte*)self + 4), index, (CObject*)obj, 1);
		}
		else
		{
			ObArraySetAtGrow((CObArray*)((byte*)self + 4), *(int*)((byte*)self + 4 + 8), (CObject*)obj);
		}
	}

	internal unsafe static int GetPageCount(CReportGenerator* self)
	{
		return *(int*)((byte*)self + 20);
	}

	internal unsafe static void SetReportError(CReportGenerator* self, ATL.CStringT* error)
	{
		CopyStringHandle((ATL.CStringT*)((byte*)self + 36), error);
	}

	internal unsafe static CContainerArray* GetContainers(CReportGenerator* self)
	{
		return (CContainerArray*)((byte*)self + 8);
	}

	/// <summary>
	/// Returns the int at offset 192 of the matching template object, or 0 when FindTemplateObject
	/// finds none.
	/// </summary>
	internal unsafe static int GetTemplateHeight(CReportGenerator* self, ATL.CStringT* field, int tplate)
	{
		int result = 0;
		CDrawObject* drawObject = FindTemplateObject(self, field, tplate);
		if (drawObject != null)
		{
			result = *(int*)((byte*)drawObject + 192);
		}
		return result;
	}

	internal unsafe static int GetTokenCount(CTokenizer* self)
	{
		return *(int*)((byte*)self + 8);
	}

	/// <summary>
	/// An index at or past the count yields 0, and a negative index below the count throws. atoi
	/// also yields 0 for text that is not numeric, so a result of 0 does not prove the token held
	/// "0".
	/// </summary>
	internal unsafe static void ReadIntToken(CTokenizer* self, int nIndex, int* var)
	{
		if (nIndex < *(int*)((byte*)self + 8))
		{
			if (nIndex >= 0)
			{
				ATL.CStringT* token = (ATL.CStringT*)(nIndex * 4 + *(int*)((byte*)self + 4));
				*var = atoi(GetString((ATL.CSimpleStringT*)token));
				return;
			}
			AfxThrowInvalidArgException();
		}
		*var = 0;
	}

	/// <summary>
	/// The int returned by atoi is stored bit for bit, so a token "-1" reads back as 0xFFFFFFFF.
	/// </summary>
	internal unsafe static void ReadUIntToken(CTokenizer* self, int nIndex, uint* var)
	{
		if (nIndex < *(int*)((byte*)self + 8))
		{
			if (nIndex >= 0)
			{
				ATL.CStringT* token = (ATL.CStringT*)(nIndex * 4 + *(int*)((byte*)self + 4));
				*(int*)var = atoi(GetString((ATL.CSimpleStringT*)token));
				return;
			}
			AfxThrowInvalidArgException();
		}
		*(int*)var = 0;
	}

	/// <summary>
	/// Adding 0.5 before truncating rounds to the nearest pixel. For example, 0.26 inch at 96
	/// pixels per inch gives 24.96 + 0.5, which truncates to 25.
	/// </summary>
	internal static int InchesToPixels(double inches)
	{
		return (int)(PixelsPerInch * inches + 0.5);
	}

	/// <summary>
	/// Each of the four doubles at offsets 0, 8, 16 and 24 is rounded to a whole pixel count and
	/// stored back as a double.
	/// </summary>
	internal unsafe static void ScaleRectToDevice(CDoubleRect* rect)
	{
		double scale = PixelsPerInch;
		*(double*)rect = (int)(scale * *(double*)rect + 0.5);
		*(double*)((byte*)rect + 24) = (int)(*(double*)((byte*)rect + 24) * scale + 0.5);
		*(double*)((byte*)rect + 8) = (int)(*(double*)((byte*)rect + 8) * scale + 0.5);
		*(double*)((byte*)rect + 16) = (int)(*(double*)((byte*)rect + 16) * scale + 0.5);
	}

	/// <summary>
	/// Treats one inch as 72 points, so at 96 pixels per inch 12 points gives 16 + 0.5, which
	/// truncates to 16.
	/// </summary>
	internal static int PointsToPixels(double points)
	{
		return (int)(PixelsPerInch / 72.0 * points + 0.5);
	}

	/// <summary>
	/// Reads two device-capability values from the handle at offset 8 and shifts the rect back by
	/// them, turning it into coordinates relative to the device's origin.
	/// </summary>
	internal unsafe static void AdjustRectToDevice(DeviceContext* dc, CRect* rect)
	{
		int offsetY = GetDeviceCaps(*(int*)((byte*)dc + 8), 113);
		int offsetX = GetDeviceCaps(*(int*)((byte*)dc + 8), 112);
		OffsetRect((tagRECT*)rect, -offsetX, -offsetY);
	}

	/// <summary>
	/// Allocates 168 bytes and constructs the status bar in them. If construction throws,
	/// constructed stays false and the finally block frees the raw memory. A failed allocation
	/// returns null.
	/// </summary>
	internal unsafe static CObject* CreateStatusBar()
	{
		CSeasStatusBar* statusBar = (CSeasStatusBar*)@new(168u);
		bool constructed = false;
		CSeasStatusBar* result;
		try
		{
			if (statusBar != null)
			{
				result = ConstructStatusBar(statusBar);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeRaw), (void*)statusBar);
			}
		}
		return (CObject*)result;
	}

	internal unsafe static CRuntimeClass* StatusBarGetBaseClass()
	{
		return StatusBarRuntimeClass();
	}

	internal unsafe static MessageMap* StatusBarGetMessageMap(CSeasStatusBar* self)
	{
		return GetThisMessageMap();
	}

	/// <summary>
	/// Stores the path in the GC handle at offset 4, then builds the connection string from that
	/// stored value into the handle at offset 8. For example, "reports.db" becomes "Data
	/// Source=reports.db".
	/// </summary>
	internal unsafe static void SetConnectionString(CSQLiteDataProvider* self, string sDataBasePath)
	{
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)self + 4));
		pathHandle.Target = sDataBasePath;
		GCHandle storedPathHandle = (GCHandle)new IntPtr(*(int*)((byte*)self + 4));
		string connectionString = "Data Source=" + (string)storedPathHandle.Target;
		GCHandle connectionHandle = (GCHandle)new IntPtr(*(int*)((byte*)self + 8));
		connectionHandle.Target = connectionString;
	}

	/// <summary>
	/// Opens and closes a throwaway connection only to test it. On failure it writes the exception
	/// message into the GC handle at offset 0 and returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryOpenConnection(CSQLiteDataProvider* self)
	{
		SQLiteConnection connection = null;
		bool result = true;
		try
		{
			connection = new SQLiteConnection(GcRootGet((GcRootString*)((byte*)self + 8)));
			connection.Open();
			connection.Close();
			connection.Dispose();
		}
		catch (Exception ex)
		{
			result = false;
			GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)self);
			errorHandle.Target = ex.Message;
			IDisposable disposableError = ex as IDisposable;
			if (disposableError != null)
			{
				disposableError.Dispose();
			}
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// Opens a new connection for each call and loads every row the reader returns into a
	/// DataTable. On failure it closes whatever was opened and throws a plain Exception that
	/// carries only the original message, without the original type or inner exception.
	/// </summary>
	internal unsafe static DataTable ExecuteQuery(CSQLiteDataProvider* self, string sql)
	{
		SQLiteConnection connection = null;
		SQLiteCommand command = null;
		SQLiteDataReader reader = null;
		DataTable dataTable = new DataTable();
		try
		{
			connection = new SQLiteConnection(GcRootGet((GcRootString*)((byte*)self + 8)));
			connection.Open();
			command = new SQLiteCommand(connection);
			command.CommandText = sql;
			reader = command.ExecuteReader();
			dataTable.Load(reader);
			reader.Close();
			connection.Close();
			connection.Dispose();
			command.Dispose();
		}
		catch (Exception ex)
		{
			string message = ex.Message;
			IDisposable disposableError = ex as IDisposable;
			if (disposableError != null)
			{
				disposableError.Dispose();
			}
			if (reader != null && !reader.IsClosed)
			{
				reader.Close();
			}
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
			}
			if (command != null)
			{
				command.Dispose();
			}
			throw new Exception(message);
		}
		return dataTable;
	}
}
