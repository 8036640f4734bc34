// Stand-in for ATL's helpers behind its arrays (atlcoll.h, atlsimpcoll.h) and AtlThrow: the
// element constructors run on new slots of a grown array, and the throw of a failed HRESULT.
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>AtlThrow: throws the HRESULT as ATL's CAtlException does.</summary>
  internal static void AtlThrow(int hr) => throw new COMException("ATL exception", hr);

  /// <summary>CallConstructors for pointer elements: the new slots start out null.</summary>
  internal static unsafe void CallConstructors(void** pElements, uint nElements)
  {
    for (uint i = 0; i < nElements; i++)
      pElements[i] = null;
  }

  /// <summary>CallConstructors for plain structure elements: the new slots start out zeroed.</summary>
  internal static unsafe void CallConstructors<T>(T* pElements, uint nElements) where T : unmanaged
  {
    for (uint i = 0; i < nElements; i++)
      pElements[i] = default(T);
  }
}
