/*
 * Wraps a native network configuration that holds a maximum operation count, a maximum cache size
 * and a timeout. The three defaults are read from native code when the type initializes. Native
 * objects created by the constructors are owned and are deleted on Dispose or finalization.
 * Setters and CopyData return non-owning wrappers around the native result, so calls can be
 * chained without double deletion.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NetworkConfiguration : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NetworkConfiguration() : this(TridentPINVOKE.new_NetworkConfiguration__SWIG_0(), true) {
  }

  public NetworkConfiguration(NetworkConfiguration rhs) : this(TridentPINVOKE.new_NetworkConfiguration__SWIG_1(NetworkConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static readonly fields are filled by native calls during type initialization, so first use of
  /// NetworkConfiguration loads these values from the native library, and C# code cannot change
  /// them afterwards.
  /// </summary>
  public static readonly ushort DEFAULT_MAX_OPERATIONS = TridentPINVOKE.NetworkConfiguration_DEFAULT_MAX_OPERATIONS_get();
  public static readonly long DEFAULT_MAX_CACHE_BYTES = TridentPINVOKE.NetworkConfiguration_DEFAULT_MAX_CACHE_BYTES_get();
  public static readonly int DEFAULT_TIMEOUT_SECONDS = TridentPINVOKE.NetworkConfiguration_DEFAULT_TIMEOUT_SECONDS_get();

  internal static HandleRef getCPtr(NetworkConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NetworkConfiguration() {
    Dispose();
  }

  /// <summary>
  /// The lock serializes Dispose calls on this instance. The ownership flag is cleared before
  /// delete, so a repeated Dispose or the finalizer never deletes twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NetworkConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// ushort bounds the count to 0 through 65535 on the managed side.
  /// </summary>
  public ushort getMaximumOperationNumber() {
    ushort ret = TridentPINVOKE.NetworkConfiguration_getMaximumOperationNumber(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Takes a ushort, so larger numbers need an explicit cast that truncates them; for example,
  /// (ushort)70000 becomes 4464. The result does not own its pointer.
  /// </summary>
  public NetworkConfiguration setMaximumOperationNumber(ushort number) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setMaximumOperationNumber(swigCPtr, number), false);
    return ret;
  }

  public long getMaximumCacheSize() {
    long ret = TridentPINVOKE.NetworkConfiguration_getMaximumCacheSize(swigCPtr);
    return ret;
  }

  /// <summary>
  /// No range check happens here, and negative longs reach native code unchanged; the result does
  /// not own its pointer.
  /// </summary>
  public NetworkConfiguration setMaximumCacheSize(long size) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setMaximumCacheSize(swigCPtr, size), false);
    return ret;
  }

  public int getTimeOut() {
    int ret = TridentPINVOKE.NetworkConfiguration_getTimeOut(swigCPtr);
    return ret;
  }

  public NetworkConfiguration setTimeout(int timeOutSeconds) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setTimeout(swigCPtr, timeOutSeconds), false);
    return ret;
  }

  /// <summary>
  /// Only the copy constructor, CopyData, Equals and OpNotEqual in this class rethrow a pending
  /// native exception.
  /// </summary>
  public NetworkConfiguration CopyData(NetworkConfiguration rhs) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_CopyData(swigCPtr, NetworkConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Equals(NetworkConfiguration rhs) {
    bool ret = TridentPINVOKE.NetworkConfiguration_Equals(swigCPtr, NetworkConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NetworkConfiguration rhs) {
    bool ret = TridentPINVOKE.NetworkConfiguration_OpNotEqual(swigCPtr, NetworkConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
