/*
 * Keeps two kinds of native 32-bit vectors: one of 28-byte string records, and one of 72-byte INI
 * sections. Each vector has begin, end and capacity pointers at offsets 12, 16 and 20. The module
 * also wraps critical sections and a guarded memory move that turns error codes into MFC-style
 * exceptions. Each section holds three record vectors at offsets 0, 24 and 48, so section copies
 * run AssignRecords three times per element. CRtfCruiseReport writes line arrays into separate
 * rich text boxes, bolds or aligns known labels found by text search, and then pastes the boxes in
 * a fixed order into one global box through the clipboard. The small native structs at the end
 * forward their copy and destroy hooks to Module1.
 */
using static System.Runtime.InteropServices.Marshal;

using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualC;

internal unsafe partial class Module1
{
	/// <summary>
	/// Moves nElements instructions of 8 bytes each with memmove_s. Result 0 or 80 returns
	/// normally, 12 goes to AfxThrowMemoryException, and 22 or 34 go to
	/// AfxThrowInvalidArgException.
	/// </summary>
	internal static void CopyInstructions(ATL.CAtlRegExp.INSTRUCTION* pDest, ATL.CAtlRegExp.INSTRUCTION* pSrc, uint nElements)
	{
		// The same byte count is passed as both destination size and copy length; for example, 5
		// elements move 40 bytes.
		uint size = nElements * 8u;
		switch (memmove_s(pDest, size, pSrc, size))
		{
		case 0:
		case 80:
			return;
		case 12:
			AfxThrowMemoryException();
			AfxThrowInvalidArgException();
			break;
		case 22:
		case 34:
			AfxThrowInvalidArgException();
			break;
		}
		AfxThrowInvalidArgException();
	}

	internal static int LockSyncObject(CSyncObject* syncObject, int value, int* result)
	{
		return 1;
	}

	/// <summary>
	/// The native critical section sits 8 bytes into the CCriticalSection object. Returns 1 on
	/// success. Returns 0 when InitializeCriticalSection raises exception code -1073741801; the
	/// filter matches only that value, so any other exception propagates.
	/// </summary>
	internal static int CCriticalSectionInit(CCriticalSection* section)
	{
		try
		{
			InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
		}
		catch when (-1073741801 == GetExceptionCode())
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Enters the critical section at offset 8 and blocks until it is owned. The same exception
	/// code that makes CCriticalSectionInit return 0 becomes AfxThrowMemoryException here. Per the
	/// Win32 rules, this needs a prior successful init and a matching CCriticalSectionUnlock on the
	/// same thread.
	/// </summary>
	internal static int CCriticalSectionLock(CCriticalSection* section)
	{
		try
		{
			EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
		}
		catch when (-1073741801 == GetExceptionCode())
		{
			AfxThrowMemoryException();
		}
		return 1;
	}

	/// <summary>
	/// dwTimeout is not read; the call goes to the one-argument overload, which waits without
	/// limit.
	/// </summary>
	internal static int CCriticalSectionLock(CCriticalSection* section, uint dwTimeout)
	{
		return CCriticalSectionLock(section);
	}

	/// <summary>
	/// Leaves the critical section at offset 8 and returns 1; each successful lock needs exactly
	/// one of these.
	/// </summary>
	internal static int CCriticalSectionUnlock(CCriticalSection* section)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
		return 1;
	}

	internal static void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// The element count is (end - begin) / 72, read from offsets 16 and 12, and an index at or
	/// past it reaches _invalid_parameter_noinfo. The address is begin + _Pos * 72, so with begin
	/// at 1000, _Pos 2 gives 1144.
	/// </summary>
	internal static CIniFile.section* GetSectionAt(std.SectionVector* vector, uint _Pos)
	{
		if (_Pos >= (uint)((*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12)) / 72))
		{
			_invalid_parameter_noinfo();
		}
		return (CIniFile.section*)((int)(_Pos * 72u) + *(int*)((nint)vector + 12));
	}

	/// <summary>
	/// Frees the block whose address is the buffer's first 32-bit field; no element is destroyed
	/// here, so callers must destroy elements first.
	/// </summary>
	internal static void FreeRecordBuffer(std.RecordBuffer* buffer)
	{
		delete((void*)(*(int*)buffer));
	}

	/// <summary>
	/// Same as FreeRecordBuffer, for a section buffer.
	/// </summary>
	internal static void FreeSectionBuffer(std.SectionBuffer* buffer)
	{
		delete((void*)(*(int*)buffer));
	}

	/// <summary>
	/// Clears the three pointers first, so a zero capacity leaves an empty vector with no storage
	/// and returns false. Otherwise storage comes from AllocateRecordStorage with the allocator at
	/// offset 8, and begin and end both point at it. The capacity end lies 28 bytes per record
	/// further on: 10 records at 2000 give 2280.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocateRecords(std.RecordVector* vector, uint _Capacity)
	{
		*(int*)((nint)vector + 12) = 0;
		*(int*)((nint)vector + 16) = 0;
		*(int*)((nint)vector + 20) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		// 153391689 is the largest count whose 28-byte total stays within 32 bits (153391689 * 28
		// = 4294967292); a larger count goes to ThrowVectorTooLong before anything is allocated.
		if (153391689u < _Capacity)
		{
			ThrowVectorTooLong();
		}
		std.basic_string* buffer = AllocateRecordStorage((std.RecordAllocator*)((nint)vector + 8), _Capacity);
		*(int*)((nint)vector + 12) = (int)buffer;
		*(int*)((nint)vector + 16) = (int)buffer;
		*(int*)((nint)vector + 20) = (int)((int)_Capacity * 28 + (nint)buffer);
		return true;
	}

	/// <summary>
	/// Runs DestroyElement on each 28-byte record from _First up to but not including _Last. Equal
	/// pointers do nothing, vector is not read, and no memory is freed.
	/// </summary>
	internal static void DestroyRecordRange(std.RecordVector* vector, std.basic_string* _First, std.basic_string* _Last)
	{
		std.basic_string* p = _First;
		if (_First != _Last)
		{
			do
			{
				DestroyElement(p);
				p = (std.basic_string*)((nint)p + 28);
			}
			while (p != _Last);
		}
	}

	/// <summary>
	/// Destroys every record in [begin, end), frees the block at begin, then zeroes all three
	/// pointers. A later call finds begin 0 and only rezeroes.
	/// </summary>
	internal static void ReleaseRecords(std.RecordVector* vector)
	{
		uint begin = (uint)(*(int*)((nint)vector + 12));
		if (begin != 0)
		{
			std.basic_string* last = (std.basic_string*)(*(int*)((nint)vector + 16));
			std.basic_string* p = (std.basic_string*)begin;
			if (p != last)
			{
				do
				{
					DestroyElement(p);
					p = (std.basic_string*)((nint)p + 28);
				}
				while (p != last);
			}
			// The block is freed only after the loop, since the destroyed records live inside it.
			delete((void*)(*(int*)((nint)vector + 12)));
		}
		*(int*)((nint)vector + 12) = 0;
		*(int*)((nint)vector + 16) = 0;
		*(int*)((nint)vector + 20) = 0;
	}

	/// <summary>
	/// Same walk as DestroyRecordRange, but over 72-byte sections with DestroySection.
	/// </summary>
	internal static void DestroySectionRange(std.SectionVector* vector, CIniFile.section* _First, CIniFile.section* _Last)
	{
		CIniFile.section* p = _First;
		if (_First != _Last)
		{
			do
			{
				DestroySection(p);
				p = (CIniFile.section*)((nint)p + 72);
			}
			while (p != _Last);
		}
	}

	/// <summary>
	/// Section counterpart of ReleaseRecords: destroys every section, frees the block and leaves
	/// all three pointers zero.
	/// </summary>
	internal static void ReleaseSections(std.SectionVector* vector)
	{
		uint begin = (uint)(*(int*)((nint)vector + 12));
		if (begin != 0)
		{
			CIniFile.section* last = (CIniFile.section*)(*(int*)((nint)vector + 16));
			CIniFile.section* p = (CIniFile.section*)begin;
			if (p != last)
			{
				do
				{
					DestroySection(p);
					p = (CIniFile.section*)((nint)p + 72);
				}
				while (p != last);
			}
			delete((void*)(*(int*)((nint)vector + 12)));
		}
		*(int*)((nint)vector + 12) = 0;
		*(int*)((nint)vector + 16) = 0;
		*(int*)((nint)vector + 20) = 0;
	}

	/// <summary>
	/// Fills the caller's two-word iterator with the vector's first word and its begin pointer. It
	/// returns the same result pointer.
	/// </summary>
	internal static std.RecordIterator* GetRecordsBegin(std.RecordVector* vector, std.RecordIterator* result)
	{
		std.basic_string* first = (std.basic_string*)(*(int*)((nint)vector + 12));
		*(int*)result = 0;
		// A begin past end makes _invalid_parameter_noinfo run before the iterator is filled.
		if ((nuint)first > (uint)(*(int*)((nint)vector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)vector;
		*(int*)((nint)result + 4) = (int)first;
		return result;
	}

	/// <summary>
	/// Mirrors GetRecordsBegin but stores the end pointer; a begin above end also reaches
	/// _invalid_parameter_noinfo.
	/// </summary>
	internal static std.RecordIterator* GetRecordsEnd(std.RecordVector* vector, std.RecordIterator* result)
	{
		std.basic_string* last = (std.basic_string*)(*(int*)((nint)vector + 16));
		*(int*)result = 0;
		if ((uint)(*(int*)((nint)vector + 12)) > (nuint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)vector;
		*(int*)((nint)result + 4) = (int)last;
		return result;
	}

	/// <summary>
	/// Neither allocator nor _Count is read; the block is passed straight to delete.
	/// </summary>
	internal static void DeallocateRecord(std.RecordAllocator* allocator, std.basic_string* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal static void DeallocateSection(std.SectionAllocator* allocator, CIniFile.section* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Copies records front to back with CopyElement, using one fixed byte offset between the
	/// ranges, and returns the end of the written range. For example, 3 records (84 bytes) with
	/// _Dest at 5000 return 5084. Because it runs forward, an overlapping source survives only when
	/// _Dest is at or below _First.
	/// </summary>
	internal static std.basic_string* CopyRecordsForward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
	{
		std.basic_string* p;
		std.basic_string* destEnd = (std.basic_string*)(((nint)_Last - (nint)_First) / 28 * 28 + (nint)_Dest);
		p = _First;
		if (_First != _Last)
		{
			std.basic_string* offset = (std.basic_string*)((nint)_Dest - (nint)_First);
			do
			{
				CopyElement((std.basic_string*)((nint)offset + (nint)p), p);
				p = (std.basic_string*)((nint)p + 28);
			}
			while (p != _Last);
		}
		return destEnd;
	}

	/// <summary>
	/// Steps back 28 bytes before each MoveElement, so _Last itself is never touched. Returns _Dest
	/// minus the source length: 3 records with _Dest at 5084 give 5000. The back-to-front order
	/// keeps an overlapping source intact when _Dest lies above it.
	/// </summary>
	internal static std.basic_string* MoveRecordsBackward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
	{
		std.basic_string* p;
		std.basic_string* destBegin = (std.basic_string*)((nint)_Dest - ((nint)_Last - (nint)_First) / 28 * 28);
		p = _Last;
		if (_First != _Last)
		{
			std.basic_string* offset = (std.basic_string*)((nint)_Dest - (nint)_Last);
			do
			{
				p = (std.basic_string*)((nint)p - 28);
				MoveElement((std.basic_string*)((nint)offset + (nint)p), p);
			}
			while (p != _First);
		}
		return destBegin;
	}

	/// <summary>
	/// Makes vector hold copies of _Right's records and returns vector; self-assignment does
	/// nothing. If the source fits in the current count, records are copied over the front and the
	/// surplus tail is destroyed. If it fits in the capacity, the current records are overwritten
	/// and the rest are built in place. Otherwise everything is destroyed, freed and reallocated at
	/// exactly the source count.
	/// </summary>
	internal static std.RecordVector* AssignRecords(std.RecordVector* vector, std.RecordVector* _Right)
	{
		if (vector != _Right)
		{
			int rightLast = *(int*)((nint)_Right + 16);
			int rightFirst = *(int*)((nint)_Right + 12);
			int rightCount = (rightLast - rightFirst) / 28;
			// An empty source goes to ClearStringVector instead of any copy.
			if (rightCount == 0)
			{
				ClearStringVector(vector);
			}
			else
			{
				int last = *(int*)((nint)vector + 16);
				int first = *(int*)((nint)vector + 12);
				int count = (last - first) / 28;
				// For example, with 5 current records and 3 in _Right, this branch copies 3 and
				// destroys 2. With 2 current records, capacity 4 and 3 in _Right, the next branch
				// copies 2 and constructs 1.
				if ((uint)rightCount <= (uint)count)
				{
					std.basic_string* newEnd = CopyRecordsForward((std.basic_string*)rightFirst, (std.basic_string*)rightLast, (std.basic_string*)first);
					std.basic_string* end = (std.basic_string*)(*(int*)((nint)vector + 16));
					std.basic_string* p = newEnd;
					if (newEnd != end)
					{
						do
						{
							DestroyElement(p);
							p = (std.basic_string*)((nint)p + 28);
						}
						while (p != end);
					}
					*(int*)((nint)vector + 16) = (*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 28 * 28 + *(int*)((nint)vector + 12);
				}
				else
				{
					int capacity;
					// A null begin means there is no storage, so capacity counts as 0 and the
					// reallocating branch is taken.
					if (first == 0)
					{
						capacity = 0;
					}
					else
					{
						capacity = (*(int*)((nint)vector + 20) - first) / 28;
					}
					// If the spare capacity fits, the overlapping part is copied over the existing
					// records and the rest of the source is handed to CopyConstructStrings starting at the old end.
					if ((uint)rightCount <= (uint)capacity)
					{
						int rightBegin = *(int*)((nint)_Right + 12);
						int rightMiddle = count * 28 + rightBegin;
						CopyRecordsForward((std.basic_string*)rightBegin, (std.basic_string*)rightMiddle, (std.basic_string*)first);
						*(int*)((nint)vector + 16) = (int)CopyConstructStrings(vector, (std.basic_string*)rightMiddle, (std.basic_string*)(*(int*)((nint)_Right + 16)), (std.basic_string*)(*(int*)((nint)vector + 16)));
					}
					else
					{
						// Old records are destroyed and their block freed before AllocateRecords
						// runs, because AllocateRecords zeroes the three pointers and the old
						// block would be lost.
						if (first != 0)
						{
							std.basic_string* lastRecord = (std.basic_string*)last;
							std.basic_string* p = (std.basic_string*)first;
							if (p != lastRecord)
							{
								do
								{
									DestroyElement(p);
									p = (std.basic_string*)((nint)p + 28);
								}
								while (p != lastRecord);
							}
							delete((void*)(*(int*)((nint)vector + 12)));
						}
						uint newCapacity = (uint)((*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 28);
						// AllocateRecords returns false only for a zero count, which cannot occur
						// here because an empty source already took the ClearStringVector path.
						if (AllocateRecords(vector, newCapacity))
						{
							*(int*)((nint)vector + 16) = (int)CopyConstructStrings(vector, (std.basic_string*)(*(int*)((nint)_Right + 12)), (std.basic_string*)(*(int*)((nint)_Right + 16)), (std.basic_string*)(*(int*)((nint)vector + 12)));
						}
					}
				}
			}
		}
		return vector;
	}

	/// <summary>
	/// Copy-constructs _Val into the 28-byte slot at _Ptr with ConstructStdString; the allocator is
	/// not read.
	/// </summary>
	internal static void ConstructRecord(std.RecordAllocator* allocator, std.basic_string* _Ptr, std.basic_string* _Val)
	{
		void* place = _Ptr;
		std.basic_string* slot = _Ptr;
		bool constructed = false;
		try
		{
			// A null slot is still marked done, so the placement delete in finally runs only if
			// ConstructStdString throws.
			if (_Ptr == null)
			{
				constructed = true;
			}
			else
			{
				ConstructStdString(_Ptr, _Val);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(slot, place);
			}
		}
	}

	/// <summary>
	/// Assigns each source section to the matching destination section front to back, with one
	/// AssignRecords per record vector at offsets 0, 24 and 48. Returns the destination end, so two
	/// sections from 3000 return 3144. The three tag parameters only pick this overload and are not
	/// read.
	/// </summary>
	internal static CIniFile.section* CopySections(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag _IterCat, std._Nonscalar_ptr_iterator_tag _PtrCat, std._Range_checked_iterator_tag _CheckedCat)
	{
		if (_First != _Last)
		{
			do
			{
				AssignRecords((std.RecordVector*)_Dest, (std.RecordVector*)_First);
				AssignRecords((std.RecordVector*)((nint)_Dest + 24), (std.RecordVector*)((nint)_First + 24));
				AssignRecords((std.RecordVector*)((nint)_Dest + 48), (std.RecordVector*)((nint)_First + 48));
				_Dest = (CIniFile.section*)((nint)_Dest + 72);
				_First = (CIniFile.section*)((nint)_First + 72);
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	/// <summary>
	/// Back-to-front form of CopySections: both pointers step back 72 bytes before each assignment,
	/// and the start of the written range is returned. The order keeps an overlapping source intact
	/// when the destination lies above it.
	/// </summary>
	internal static CIniFile.section* CopySectionsBackward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag _IterCat, std._Nonscalar_ptr_iterator_tag _PtrCat, std._Range_checked_iterator_tag _CheckedCat)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (CIniFile.section*)((nint)_Last - 72);
				_Dest = (CIniFile.section*)((nint)_Dest - 72);
				AssignRecords((std.RecordVector*)_Dest, (std.RecordVector*)_Last);
				AssignRecords((std.RecordVector*)((nint)_Dest + 24), (std.RecordVector*)((nint)_Last + 24));
				AssignRecords((std.RecordVector*)((nint)_Dest + 48), (std.RecordVector*)((nint)_Last + 48));
			}
			while (_Last != _First);
		}
		return _Dest;
	}
}
internal partial class CRtfCruiseReport
{
	/// <summary>
	/// Intro box. FormatIntro bolds its labels and right-aligns its Version paragraph, and
	/// MergeAllContent always pastes it first.
	/// </summary>
	private RichTextBox m_pIntroTextBox;

	private RichTextBox m_pXbtDeploymentsTextBox;

	private RichTextBox m_pXbtDeploymentNotesTextBox;

	private RichTextBox m_pBuoyDeploymentsTextBox;

	private RichTextBox m_pAdditionalInformationTextBox;

	/// <summary>
	/// Receives every pasted box in MergeAllContent; the constructor gives it no font of its own.
	/// </summary>
	private RichTextBox m_pGlobalTextBox;

	private string[] m_pHeaderLines;

	/// <summary>
	/// FormatIntro uses the length of the first line as the span it right-aligns.
	/// </summary>
	private string[] m_pIntroLines;

	private string[] m_pDeployedXbtLines;

	private string[] m_pDeployedDrifterLines;

	private string[] m_pDeployedArgoLines;

	private string[] m_pTransmissionLines;

	private string[] m_pXbtDeploymentsLines;

	private string[] m_pXbtDeploymentNotesLines;

	private string[] m_pDrifterDeploymentsLines;

	private string[] m_pArgoDeploymentsLines;

	private string[] m_pAdditionalInformationLines;

	/// <summary>
	/// The four paste flags are set true by the constructor; MergeAllContent skips any box whose
	/// flag is false.
	/// </summary>
	private bool pasteXbtDeploymentsTextBox;

	private bool pasteXbtDeploymentNotesTextBox;

	private bool pasteBuoyDeploymentsTextBox;

	private bool pasteAdditionalInformationTextBox;

	/// <summary>
	/// Creates five section boxes in 12-point Times New Roman, sets the four paste flags true, and
	/// creates the global box last. The line arrays are not set here, so each must be assigned
	/// before a method reads it.
	/// </summary>
	public CRtfCruiseReport()
	{
		m_pIntroTextBox = new RichTextBox();
		m_pIntroTextBox.Font = new Font("Times New Roman", 12f);
		m_pXbtDeploymentsTextBox = new RichTextBox();
		m_pXbtDeploymentsTextBox.Font = new Font("Times New Roman", 12f);
		pasteXbtDeploymentsTextBox = true;
		m_pXbtDeploymentNotesTextBox = new RichTextBox();
		m_pXbtDeploymentNotesTextBox.Font = new Font("Times New Roman", 12f);
		pasteXbtDeploymentNotesTextBox = true;
		m_pBuoyDeploymentsTextBox = new RichTextBox();
		m_pBuoyDeploymentsTextBox.Font = new Font("Times New Roman", 12f);
		pasteBuoyDeploymentsTextBox = true;
		m_pAdditionalInformationTextBox = new RichTextBox();
		m_pAdditionalInformationTextBox.Font = new Font("Times New Roman", 12f);
		pasteAdditionalInformationTextBox = true;
		m_pGlobalTextBox = new RichTextBox();
	}

	/// <summary>
	/// Puts the caret before the last character, or at 0 in an empty box, and inserts RTF for a
	/// paragraph and a page break. With 10 characters the insertion goes at index 9.
	/// </summary>
	private void AppendPageBreak(RichTextBox textBox)
	{
		int length = textBox.TextLength - 1;
		if (length < 0)
		{
			length = 0;
		}
		textBox.Select(length, 0);
		textBox.SelectedRtf = "{\\rtf1 \\par \\page}";
	}

	/// <summary>
	/// Builds a new array of the old lines followed by lines and assigns it back, so existing text
	/// stays in front. For example, 3 old and 2 new lines leave 5.
	/// </summary>
	private void AppendLines(RichTextBox textBox, string[] lines)
	{
		string[] oldLines = textBox.Lines;
		string[] allLines = new string[lines.Length + oldLines.Length];
		int i = 0;
		int oldIndex = 0;
		if (0 < oldLines.Length)
		{
			do
			{
				allLines[i] = oldLines[oldIndex];
				i++;
				oldIndex++;
			}
			while (oldIndex < oldLines.Length);
		}
		int newIndex = 0;
		if (0 < lines.Length)
		{
			do
			{
				allLines[i] = lines[newIndex];
				i++;
				newIndex++;
			}
			while (newIndex < lines.Length);
		}
		textBox.Lines = allLines;
	}

	private void FormatHeader(RichTextBox textBox)
	{
		int selectionStart = textBox.SelectionStart;
		int titleStart = m_pHeaderLines[0].Length + 1;
		int titleLength = m_pHeaderLines[1].Length + m_pHeaderLines[2].Length + 1;
		textBox.Select(titleStart, titleLength);
		textBox.SelectionFont = new Font("Times New Roman", 20f);
		textBox.SelectionAlignment = HorizontalAlignment.Center;
		textBox.SelectionStart = selectionStart;
		textBox.SelectionLength = 0;
	}

	private void AppendHeader(RichTextBox textBox)
	{
		AppendLines(textBox, m_pHeaderLines);
	}

	/// <summary>
	/// Copies each box whole through the clipboard and pastes it at the global box's caret. The
	/// order is intro, XBT deployments, XBT notes, buoy deployments, then additional information.
	/// Each Copy replaces the clipboard content, so each Paste must follow its own Copy.
	/// </summary>
	private void MergeAllContent()
	{
		bool paste = true;
		m_pIntroTextBox.SelectAll();
		m_pIntroTextBox.Copy();
		m_pGlobalTextBox.Paste();
		if (pasteXbtDeploymentsTextBox == paste)
		{
			m_pXbtDeploymentsTextBox.SelectAll();
			m_pXbtDeploymentsTextBox.Copy();
			m_pGlobalTextBox.Paste();
		}
		if (pasteXbtDeploymentNotesTextBox == paste)
		{
			m_pXbtDeploymentNotesTextBox.SelectAll();
			m_pXbtDeploymentNotesTextBox.Copy();
			m_pGlobalTextBox.Paste();
		}
		if (pasteBuoyDeploymentsTextBox == paste)
		{
			m_pBuoyDeploymentsTextBox.SelectAll();
			m_pBuoyDeploymentsTextBox.Copy();
			m_pGlobalTextBox.Paste();
		}
		if (pasteAdditionalInformationTextBox == paste)
		{
			m_pAdditionalInformationTextBox.SelectAll();
			m_pAdditionalInformationTextBox.Copy();
			m_pGlobalTextBox.Paste();
		}
	}

	/// <summary>
	/// Bolds every occurrence of word, resuming each search just past the previous hit; "Note:"
	/// found at 4 makes the next search start at 9. It then restores the caret with an empty
	/// selection and sets the insertion font to regular, so later text is not bold.
	/// </summary>
	private void ChangeWordFontStyle(RichTextBox textBox, string word)
	{
		int selectionStart = textBox.SelectionStart;
		int index = textBox.Text.IndexOf(word, 0);
		if (index != -1)
		{
			do
			{
				textBox.Select(index, word.Length);
				textBox.SelectionFont = new Font(textBox.Font, FontStyle.Bold);
				int start = word.Length + index;
				index = textBox.Text.IndexOf(word, start);
			}
			while (index != -1);
		}
		textBox.SelectionStart = selectionStart;
		textBox.SelectionLength = 0;
		textBox.SelectionFont = new Font(textBox.Font, FontStyle.Regular);
	}

	/// <summary>
	/// Right-aligns from the first "Version:" hit, then bolds each fixed label and every "Note:",
	/// and finally restores the caret. Each label gets only its first match bolded, since
	/// RichTextBox.Find searches from the start.
	/// </summary>
	private void FormatIntro()
	{
		int selectionStart = m_pIntroTextBox.SelectionStart;
		int index = m_pIntroTextBox.Find("Version:");
		if (index >= 0)
		{
			int length = m_pIntroLines[0].Length;
			m_pIntroTextBox.Select(index, length);
			m_pIntroTextBox.SelectionAlignment = HorizontalAlignment.Right;
		}
		FormatIntro("Version:");
		FormatIntro("Cruise Line:");
		FormatIntro("Transect:");
		FormatIntro("Start Date:");
		FormatIntro("End Date:");
		FormatIntro("Company Name:");
		FormatIntro("Ship Name:");
		FormatIntro("Call Sign:");
		FormatIntro("IMO:");
		FormatIntro("Rider:");
		FormatIntro("XBTs Deployed:");
		FormatIntro("Drifters Deployed:");
		FormatIntro("Argos Deployed:");
		FormatIntro("Transmission:");
		ChangeWordFontStyle(m_pIntroTextBox, "Note:");
		m_pIntroTextBox.SelectionStart = selectionStart;
		m_pIntroTextBox.SelectionLength = 0;
	}

	/// <summary>
	/// Bolds the first match of label and restores the caret with an empty selection. A label that
	/// is not found makes Find return -1 and changes nothing.
	/// </summary>
	private void FormatIntro(string label)
	{
		int selectionStart = m_pIntroTextBox.SelectionStart;
		int index = m_pIntroTextBox.Find(label);
		if (index >= 0)
		{
			int length = label.Length;
			m_pIntroTextBox.Select(index, length);
			m_pIntroTextBox.SelectionFont = new Font(m_pIntroTextBox.Font, FontStyle.Bold);
		}
		m_pIntroTextBox.SelectionStart = selectionStart;
		m_pIntroTextBox.SelectionLength = 0;
	}

	/// <summary>
	/// Bolds the first "XBT Deployment Log" heading and restores the caret; the next three methods
	/// follow the same steps for their own headings.
	/// </summary>
	private void FormatXbtDeployments()
	{
		int selectionStart = m_pXbtDeploymentsTextBox.SelectionStart;
		string text = "XBT Deployment Log";
		int index = m_pXbtDeploymentsTextBox.Find(text);
		if (index >= 0)
		{
			int length = text.Length;
			m_pXbtDeploymentsTextBox.Select(index, length);
			m_pXbtDeploymentsTextBox.SelectionFont = new Font(m_pXbtDeploymentsTextBox.Font, FontStyle.Bold);
		}
		m_pXbtDeploymentsTextBox.SelectionStart = selectionStart;
		m_pXbtDeploymentsTextBox.SelectionLength = 0;
	}

	private void FormatXbtDeploymentNotes()
	{
		int selectionStart = m_pXbtDeploymentNotesTextBox.SelectionStart;
		string text = "XBT Deployment Note";
		int index = m_pXbtDeploymentNotesTextBox.Find(text);
		if (index >= 0)
		{
			int length = text.Length;
			m_pXbtDeploymentNotesTextBox.Select(index, length);
			m_pXbtDeploymentNotesTextBox.SelectionFont = new Font(m_pXbtDeploymentNotesTextBox.Font, FontStyle.Bold);
		}
		m_pXbtDeploymentNotesTextBox.SelectionStart = selectionStart;
		m_pXbtDeploymentNotesTextBox.SelectionLength = 0;
	}

	private void FormatBuoyDeployments()
	{
		int selectionStart = m_pBuoyDeploymentsTextBox.SelectionStart;
		string text = "Buoy Deployment Log";
		int index = m_pBuoyDeploymentsTextBox.Find(text);
		if (index >= 0)
		{
			int length = text.Length;
			m_pBuoyDeploymentsTextBox.Select(index, length);
			m_pBuoyDeploymentsTextBox.SelectionFont = new Font(m_pXbtDeploymentsTextBox.Font, FontStyle.Bold);
		}
		m_pBuoyDeploymentsTextBox.SelectionStart = selectionStart;
		m_pBuoyDeploymentsTextBox.SelectionLength = 0;
	}

	private void FormatAdditionalInformation()
	{
		int selectionStart = m_pAdditionalInformationTextBox.SelectionStart;
		string text = "Additional equipment, tools, supplies needed, problems, recommendations, other narrative";
		int index = m_pAdditionalInformationTextBox.Find(text);
		if (index >= 0)
		{
			int length = text.Length;
			m_pAdditionalInformationTextBox.Select(index, length);
			m_pAdditionalInformationTextBox.SelectionFont = new Font(m_pAdditionalInformationTextBox.Font, FontStyle.Bold);
		}
		m_pAdditionalInformationTextBox.SelectionStart = selectionStart;
		m_pAdditionalInformationTextBox.SelectionLength = 0;
	}

	/// <summary>
	/// Replaces the box's whole text with the header lines, whereas AppendHeader keeps existing
	/// lines in front.
	/// </summary>
	private void FillOutHeader(RichTextBox textBox)
	{
		textBox.Lines = m_pHeaderLines;
	}

	/// <summary>
	/// Buoy output is the drifter part followed by the Argo part.
	/// </summary>
	private void FillOutBuoyDeployments()
	{
		FillOutDrifterDeployments();
		FillOutArgoDeployments();
	}
}
namespace std
{
	/// <summary>
	/// 28-byte native string slot, the step size of every record loop; its copy and destroy hooks
	/// go to ConstructStdString and DestroyElement.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	[NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	[UnsafeValueType]
	[Microsoft.VisualC.MiscellaneousBits(64)]
	internal struct basic_string
	{
		[SpecialName]
		unsafe public static void CopyFrom(basic_string* self, basic_string* other)
		{
			Module1.ConstructStdString(self, other);
		}

		[SpecialName]
		unsafe public static void Destroy(basic_string* self)
		{
			Module1.DestroyElement(self);
		}
	}
}
namespace ATL
{
	/// <summary>
	/// 4-byte handle whose copy and destroy go to ConstructStringHandle and DestroyStringHandle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[Microsoft.VisualC.DebugInfoInPDB]
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[NativeCppClass]
	internal struct CStringT
	{
		[SpecialName]
		unsafe public static void CopyFrom(CStringT* self, CStringT* other)
		{
			Module1.ConstructStringHandle(self, other);
		}

		[SpecialName]
		unsafe public static void Destroy(CStringT* self)
		{
			Module1.DestroyStringHandle(self);
		}
	}
}
/// <summary>
/// 116-byte native object. Its nested 72-byte section is the element of the section vectors and
/// holds three record vectors.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 116)]
[UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
internal struct CIniFile
{
	[StructLayout(LayoutKind.Sequential, Size = 72)]
	[NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	[Microsoft.VisualC.MiscellaneousBits(65)]
	internal struct section
	{
		[SpecialName]
		unsafe public static void Destroy(CIniFile.section* self)
		{
			Module1.DestroySection(self);
		}
	}
}
namespace std
{
	/// <summary>
	/// The allocator types have empty CopyFrom bodies, so copying a vector copies no allocator
	/// data.
	/// </summary>
	[NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	[Microsoft.VisualC.MiscellaneousBits(64)]
	internal struct RecordAllocator
	{
		[SpecialName]
		unsafe public static void CopyFrom(RecordAllocator* self, RecordAllocator* other)
		{
		}
	}
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct SectionAllocator
	{
		[SpecialName]
		unsafe public static void CopyFrom(SectionAllocator* self, SectionAllocator* other)
		{
		}
	}
}
/// <summary>
/// 8-byte native object whose destroy hook goes to DestroySyncObject.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[NativeCppClass]
internal struct CSyncObject
{
	[SpecialName]
	unsafe public static void Destroy(CSyncObject* self)
	{
		Module1.DestroySyncObject(self);
	}
}
/// <summary>
/// 8-byte native object whose destroy hook goes to DestroyResourceHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(64)]
internal struct ResourceHandle
{
	[SpecialName]
	unsafe public static void Destroy(ResourceHandle* self)
	{
		Module1.DestroyResourceHandle(self);
	}
}
