/*
 * Wraps a native error object by handle. The copy constructor asks TridentPINVOKE for a native
 * copy, owned by the new wrapper, and rethrows any pending native exception. Dispose, called
 * directly or by the finalizer, deletes owned memory once and zeroes the handle, so later calls do
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class Error : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Error(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public Error(Error rhs) : this(TridentPINVOKE.new_Error(Error.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(Error obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Error() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_Error(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
