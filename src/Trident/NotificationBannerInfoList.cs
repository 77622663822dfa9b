/*
 * Wraps a native list behind a handle. The object keeps only the pointer and whether it owns the
 * native memory, and Count asks TridentPINVOKE for the native size on every call. Dispose, whether
 * called directly or by the finalizer, deletes the native list only when it is owned, then zeroes
 * the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NotificationBannerInfoList : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NotificationBannerInfoList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Copies rhs on the native side; a null rhs passes a zero handle. The new object owns the copy,
  /// so Dispose deletes it.
  /// </summary>
  public NotificationBannerInfoList(NotificationBannerInfoList rhs) : this(TridentPINVOKE.new_NotificationBannerInfoList(NotificationBannerInfoList.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NotificationBannerInfoList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NotificationBannerInfoList() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Clearing the flag and zeroing the handle make a second Dispose do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NotificationBannerInfoList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public int Count {
    get {
      return TridentPINVOKE.NotificationBannerInfoList_size(swigCPtr);
    }
  }
}

}
