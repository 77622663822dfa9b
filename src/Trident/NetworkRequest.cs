/*
 * Wraps a native request built from a URL string. The constructor creates it through
 * TridentPINVOKE, owns it and rethrows any pending native exception, and getCPtr gives a zero
 * handle for null. Dispose deletes an owned request once, under a lock on the instance, before
 * zeroing the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NetworkRequest : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkRequest(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NetworkRequest(string url) : this(TridentPINVOKE.new_NetworkRequest(url), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NetworkRequest obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NetworkRequest() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NetworkRequest(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
