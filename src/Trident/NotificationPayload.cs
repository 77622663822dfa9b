/*
 * Wraps a native notification payload behind a handle, with the same ownership rule as the list
 * wrapper: Dispose, direct or from the finalizer, deletes the native object only when owned and
 * then zeroes the handle. The count and each id by index are read from the native side on every
 * call.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NotificationPayload : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NotificationPayload(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// If the native copy left an exception pending, it is thrown here, after the owned handle is
  /// already stored, so the finalizer still deletes the copy.
  /// </summary>
  public NotificationPayload(NotificationPayload rhs) : this(TridentPINVOKE.new_NotificationPayload(NotificationPayload.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NotificationPayload obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NotificationPayload() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NotificationPayload(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public int getNotificationCount() {
    int ret = TridentPINVOKE.NotificationPayload_getNotificationCount(swigCPtr);
    return ret;
  }

  public long getNotificationId(int index) {
    long ret = TridentPINVOKE.NotificationPayload_getNotificationId(swigCPtr, index);
    return ret;
  }
}

}
