using System;
using System.Runtime.InteropServices;

namespace Trident {

/// <summary>
/// Base of the native services. The services' destructors are not public, so an owning wrapper
/// throws on Dispose, as the derived services do.
/// </summary>
public class Service : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Service(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ServiceType type() {
    ServiceType ret = (ServiceType)TridentPINVOKE.Service_type(swigCPtr);
    return ret;
  }
}

}
