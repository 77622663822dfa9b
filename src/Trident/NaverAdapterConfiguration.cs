/*
 * Wraps a native configuration that holds a consumer key and secret. The string and copy
 * constructors create a native object that this wrapper owns and deletes on Dispose or
 * finalization. Setters and CopyData return a fresh wrapper around the pointer native code
 * returns, without ownership, so chained calls never delete it. Equality is decided natively, and
 * methods that take strings or another configuration rethrow any native exception left pending.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NaverAdapterConfiguration : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; it is cleared before deletion, so a
  /// second Dispose cannot free the object twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal NaverAdapterConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NaverAdapterConfiguration(string consumerKey, string consumerSecret) : this(TridentPINVOKE.new_NaverAdapterConfiguration__SWIG_0(consumerKey, consumerSecret), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null rhs passes a zero handle to the native copy constructor.
  /// </summary>
  public NaverAdapterConfiguration(NaverAdapterConfiguration rhs) : this(TridentPINVOKE.new_NaverAdapterConfiguration__SWIG_1(NaverAdapterConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NaverAdapterConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path for an owning wrapper that was never disposed.
  /// </summary>
  ~NaverAdapterConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes Dispose calls on this instance. After the first run the handle is zero,
    // so nothing is deleted again and only finalization is suppressed.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NaverAdapterConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Wraps whatever pointer the native Null accessor returns, without ownership, so disposing the
  /// result never deletes it.
  /// </summary>
  public static NaverAdapterConfiguration Null() {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_Null(), false);
    return ret;
  }

  /// <summary>
  /// The answer comes from the native object, not from whether the handle is zero.
  /// </summary>
  public bool isNull() {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_isNull(swigCPtr);
    return ret;
  }

  public string getConsumerKey() {
    string ret = TridentPINVOKE.NaverAdapterConfiguration_getConsumerKey(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result does not own its pointer, so disposing it deletes nothing; only wrappers created by
  /// a constructor own their objects.
  /// </summary>
  public NaverAdapterConfiguration setConsumerKey(string consumerKey) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_setConsumerKey(swigCPtr, consumerKey), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getConsumerSecret() {
    string ret = TridentPINVOKE.NaverAdapterConfiguration_getConsumerSecret(swigCPtr);
    return ret;
  }

  public NaverAdapterConfiguration setConsumerSecret(string consumerSecret) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_setConsumerSecret(swigCPtr, consumerSecret), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NaverAdapterConfiguration CopyData(NaverAdapterConfiguration rhs) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_CopyData(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a wrapper instead of overriding object.Equals. Native code decides the result, and a
  /// null rhs is passed as a zero handle.
  /// </summary>
  public bool Equals(NaverAdapterConfiguration rhs) {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_Equals(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NaverAdapterConfiguration rhs) {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_OpNotEqual(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
