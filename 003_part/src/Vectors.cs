// The std::vector members the part calls and that came without bodies: rows of doubles (the
// AutoIMET position rows), vectors of CStrings and their vectors, the INI sections, and the
// 8-byte holders' destructors.
internal partial class Module1
{
	/// <summary>rows[i]: the row's vector, range-checked.</summary>
	internal unsafe static DoubleVector* RowAt(RowVector* rows, uint i)
	{
		if (i >= Module1.GetRowCount(rows))
			Module1._invalid_parameter_noinfo();
		return (DoubleVector*)(*(int*)((byte*)rows + 12) + (int)i * 24);
	}

	/// <summary>row[j]: the element, range-checked.</summary>
	internal unsafe static double* DoubleAt(DoubleVector* row, uint j)
	{
		if (j >= (uint)((*(int*)((byte*)row + 16) - *(int*)((byte*)row + 12)) >> 3))
			Module1._invalid_parameter_noinfo();
		return *(double**)((byte*)row + 12) + j;
	}

	/// <summary>vector&lt;double&gt;'s copy constructor.</summary>
	internal unsafe static void CopyConstructDoubles(DoubleVector* e, DoubleVector* other)
	{
		uint count = (uint)((*(int*)((byte*)other + 16) - *(int*)((byte*)other + 12)) >> 3);
		if (Module1.ReserveDoubles(e, count))
			*(double**)((byte*)e + 16) = Module1.MoveDoublesBackward(e, *(double**)((byte*)other + 12), *(double**)((byte*)other + 16), *(double**)((byte*)e + 12));
	}

	/// <summary>Destroys the rows [first, last).</summary>
	internal unsafe static void DestroyRows(DoubleVector* first, DoubleVector* last, RowAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (; first != last; first = (DoubleVector*)((byte*)first + 24))
			Module1.ClearDoubleVector(first);
	}

	/// <summary>vector&lt;double&gt;::clear: keeps the storage.</summary>
	internal unsafe static void ClearDoubles(DoubleVector* e)
	{
		*(int*)((byte*)e + 16) = *(int*)((byte*)e + 12);
	}

	/// <summary>A vector of count rows of width doubles, each value set to fill.</summary>
	internal unsafe static RowVector* NewRowVector(uint count, uint width, double fill)
	{
		RowVector* rows = (RowVector*)Module1.@new(24u);
		*(int*)((byte*)rows + 12) = *(int*)((byte*)rows + 16) = *(int*)((byte*)rows + 20) = (int)Module1.@new(count * 24u);
		for (uint i = 0u; i < count; i++)
		{
			DoubleVector* row = (DoubleVector*)(*(int*)((byte*)rows + 12) + (int)i * 24);
			Module1.ReserveDoubles(row, width);
			*(double**)((byte*)row + 16) = Module1.FillDoubles(row, *(double**)((byte*)row + 12), width, &fill);
			*(int*)((byte*)rows + 16) += 24;
		}
		*(int*)((byte*)rows + 20) = *(int*)((byte*)rows + 16);
		return rows;
	}

	/// <summary>Copy-constructs the CStrings [first, last) into raw storage at dest; returns the end.</summary>
	internal unsafe static CString* UninitializedCopy(std.CStringVector* vector, CString* first, CString* last, CString* dest)
	{
		for (; first != last; first++, dest++)
			Module1.ConstructStringHandle(dest, first);
		return dest;
	}

	/// <summary>vector&lt;CString&gt;::clear.</summary>
	internal unsafe static void ClearVector(std.CStringVector* vector)
	{
		for (CString* p = *(CString**)((byte*)vector + 12); p != *(CString**)((byte*)vector + 16); p++)
			Module1.DestroyStringHandle(p);
		*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
	}

	/// <summary>vector&lt;CString&gt;'s copy constructor.</summary>
	internal unsafe static void CopyConstructVector(std.CStringVector* e, std.CStringVector* other)
	{
		uint count = (uint)((*(int*)((byte*)other + 16) - *(int*)((byte*)other + 12)) >> 2);
		if (Module1.AllocateVectorBuffer(e, count))
			*(CString**)((byte*)e + 16) = Module1.UninitializedCopy(e, *(CString**)((byte*)other + 12), *(CString**)((byte*)other + 16), *(CString**)((byte*)e + 12));
	}

	/// <summary>Destroys the vectors [first, last).</summary>
	internal unsafe static void DestroyCStringVectors(std.CStringVector* first, std.CStringVector* last, std.CStringVectorAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (; first != last; first = (std.CStringVector*)((byte*)first + 24))
			Module1.ReleaseVectorBuffer(first);
	}

	/// <summary>CIniFile::section's destructor: its three string vectors.</summary>
	internal unsafe static void DestroySection(CIniFile.section* section)
	{
		Module1.ClearElements((StringVector*)section);
		Module1.ClearElements((StringVector*)((byte*)section + 24));
		Module1.ClearElements((StringVector*)((byte*)section + 48));
	}

	/// <summary>The owning holders (owns at 0, pointer at 4) delete what they own.</summary>
	internal unsafe static void ReleaseResourceHandle(ResourceHandle* e)
	{
		if (*(int*)e != 0)
			Module1.delete(*(void**)((byte*)e + 4));
		*(int*)e = 0;
	}

	internal unsafe static void ReleaseOwnedPointer(OwnedPointer* e) => Module1.ReleaseResourceHandle((ResourceHandle*)e);

	/// <summary>The shared holder (pointer at 0, reference count at 4): the last one deletes both.</summary>
	internal unsafe static void ReleaseSharedPointer(SharedPointer* e)
	{
		int* count = *(int**)((byte*)e + 4);
		if (count != null && --*count == 0)
		{
			Module1.delete(*(void**)e);
			Module1.delete(count);
		}
		*(int*)e = *(int*)((byte*)e + 4) = 0;
	}
}
