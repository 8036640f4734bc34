/*
 * Grows a heap array described by a header of four 32-bit fields: data pointer at offset 0,
 * element count at 4, capacity at 8 and grow-by step at 12, with 8-byte elements.
 * IncreaseWideSafeArray only ever raises the capacity. It allocates with calloc, so new slots
 * start zeroed, copies the used elements with the instruction-sized CopyMemory overload and frees
 * the old block. The two CopyMemory overloads wrap memmove_s for 4-byte and 8-byte elements and
 * turn its error codes into MFC exceptions.
 */
using System.Runtime.InteropServices;

    /// <summary>
    /// 
    /// Purpose : Provide a set of utilities methods.
    /// 
    /// </summary>
    /// 
    
    unsafe partial class Module1
    {
        // ! Method ////////////////////////////////////////////////////////////
        //
        //  Name: IncreaseWideSafeArray(WIDE_SAFE_ARRAY* pArray, uint nNewSize)
        //
        //  Description: Increase the size of the given safe wide array.
        //
        ////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IncreaseWideSafeArray(ATL.WIDE_SAFE_ARRAY* pArray, uint nNewSize)
        {
            byte* p = (byte*)pArray;
            uint nMaxSize = (uint)(*(int*)(p + 8));
            // A request that fits the current capacity returns true and changes nothing. The count
            // at offset 4 is never changed here.
            if (nNewSize > nMaxSize)
            {
                // With no block yet, the first allocation takes the larger of the step and the
                // request: with step 16, a request for 5 allocates 16 and a request for 20
                // allocates 20.
                if (*(int*)p == 0)
                {
                    uint nAllocSize = (uint)(*(int*)(p + 12));
                    if (nAllocSize <= nNewSize)
                    {
                        nAllocSize = nNewSize;
                    }
                    void* pData = calloc(nAllocSize, 8u);
                    *(int*)p = (int)pData;
                    // The null result is already stored, so the array stays empty and its capacity
                    // is unchanged.
                    if (pData == null)
                    {
                        return false;
                    }
                    *(int*)(p + 8) = (int)nAllocSize;
                }
                else
                {
                    uint nGrowBy = (uint)(*(int*)(p + 12));
                    // A zero step scales with the count as one eighth of it, kept within 4..1024:
                    // a count of 100 gives 12, 10 gives 4, and 20000 gives 1024.
                    if (nGrowBy == 0u)
                    {
                        nGrowBy = (uint)(*(int*)(p + 4)) >> 3;
                        if (nGrowBy < 4u)
                        {
                            nGrowBy = 4u;
                        }
                        else if (nGrowBy > 1024u)
                        {
                            nGrowBy = 1024u;
                        }
                    }
                    // The new capacity is the old one plus the step, or the request if that is
                    // larger: capacity 100 with step 12 gives 112 for a request of 105 and 200 for
                    // a request of 200.
                    uint nAllocSize = nGrowBy + nMaxSize;
                    if (nNewSize >= nAllocSize)
                    {
                        nAllocSize = nNewSize;
                    }
                    ATL.SIDL.INSTRUCTION* pNewData = (ATL.SIDL.INSTRUCTION*)calloc(nAllocSize, 8u);
                    // On failure the old block, count and capacity all stay as they were.
                    if (pNewData == null)
                    {
                        return false;
                    }
                    // Only the used elements are copied; calloc has already zeroed the rest.
                    CopyMemory(pNewData, (ATL.SIDL.INSTRUCTION*)(*(int*)p), (uint)(*(int*)(p + 4)));
                    free((void*)(*(int*)p));
                    *(int*)p = (int)pNewData;
                    *(int*)(p + 8) = (int)nAllocSize;
                }
            }
            return true;
        }
 

        // ! Method ////////////////////////////////////////////////////////////
        //
        //  Name: CopyMemory(void** pDest, void** pSrc, uint nElements)
        //
        //  Description: Bitwise copy of memory.
        //
        ////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CopyMemory(void** pDest, void** pSrc, uint nElements)
        {
            // Each element counts as 4 bytes, so 10 elements move 40 bytes.
            uint nBytes = nElements * 4u;
            // memmove_s copes with overlapping ranges. The destination size is given as equal to
            // the copy size.
            switch (memmove_s((void*)pDest, nBytes, (void*)pSrc, nBytes))
            {
                // Codes 0 and 80 pass silently, 12 raises a memory exception, and any other code
                // raises an invalid-argument exception.
                case 0:
                case 80:
                    break;
                case 12:
                    AfxThrowMemoryException();
                    break;
                default:
                    AfxThrowInvalidArgException();
                    break;
            }
        }
 

        // ! Method ////////////////////////////////////////////////////////////
        //
        //  Name: CopyMemory(SIDL_INSTRUCTION* pDest, SIDL_INSTRUCTION* pSrc, uint nElements)
        //
        //  Description: Bitwise copy of SIDL_INSTRUCTION strcutted data..
        //
        ////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CopyMemory(ATL.SIDL.INSTRUCTION* pDest, ATL.SIDL.INSTRUCTION* pSrc, uint nElements)
        {
            // Each instruction counts as 8 bytes, the same element size calloc uses in
            // IncreaseWideSafeArray, so 10 elements move 80 bytes.
            uint nBytes = nElements * 8u;
            switch (memmove_s((void*)pDest, nBytes, (void*)pSrc, nBytes))
            {
                // The codes are handled the same way as in the 4-byte overload.
                case 0:
                case 80:
                    break;
                case 12:
                    AfxThrowMemoryException();
                    break;
                default:
                    AfxThrowInvalidArgException();
                    break;
            }
        }
    }
