/*
 * Wraps a native logging configuration with a project name, server domain, port, stability key and
 * a read-only application phase. Constructors create a native object that this wrapper owns and
 * deletes in Dispose or the finalizer. Setters and CopyData wrap the returned pointer without
 * ownership, so chained calls never free it. Methods taking strings, together with the copy and
 * comparison methods, rethrow a pending native exception; the int setter and the getters return
 * directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NeloConfiguration : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Comes from the constructor argument: true for objects created by a constructor, false for
  /// wrappers returned by setters and CopyData.
  /// </summary>
  protected bool swigCMemOwn;

  internal NeloConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Default native configuration, owned by this wrapper.
  /// </summary>
  public NeloConfiguration() : this(TridentPINVOKE.new_NeloConfiguration__SWIG_0(), true) {
  }

  /// <summary>
  /// The new native object is owned here regardless of who owns rhs; a null rhs becomes a zero
  /// handle.
  /// </summary>
  public NeloConfiguration(NeloConfiguration rhs) : this(TridentPINVOKE.new_NeloConfiguration__SWIG_1(NeloConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NeloConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose for an owner that was never disposed; the handle check keeps an already disposed
  /// wrapper from deleting again.
  /// </summary>
  ~NeloConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Ownership is cleared before the native delete, so no later Dispose can reach this branch
        // again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NeloConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string getProjectName() {
    string ret = TridentPINVOKE.NeloConfiguration_getProjectName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned wrapper has cMemoryOwn false, so it can be dropped or disposed without freeing
  /// the native object.
  /// </summary>
  public NeloConfiguration setProjectName(string projectName) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setProjectName(swigCPtr, projectName), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getServerDomain() {
    string ret = TridentPINVOKE.NeloConfiguration_getServerDomain(swigCPtr);
    return ret;
  }

  public NeloConfiguration setServerDomain(string serverDomain) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setServerDomain(swigCPtr, serverDomain), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getServerPort() {
    int ret = TridentPINVOKE.NeloConfiguration_getServerPort(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The port passes as a plain int, and no range check happens on the managed side.
  /// </summary>
  public NeloConfiguration setServerPort(int serverPort) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setServerPort(swigCPtr, serverPort), false);
    return ret;
  }

  public string getStabilityKey() {
    string ret = TridentPINVOKE.NeloConfiguration_getStabilityKey(swigCPtr);
    return ret;
  }

  public NeloConfiguration setStabilityKey(string stabilityKey) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setStabilityKey(swigCPtr, stabilityKey), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native int is cast to Phase; an int with no named member still casts without error.
  /// </summary>
  public Phase getApplicationPhase() {
    Phase ret = (Phase)TridentPINVOKE.NeloConfiguration_getApplicationPhase(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Passes both handles to native code and wraps the returned pointer without ownership; a null
  /// rhs becomes a zero handle.
  /// </summary>
  public NeloConfiguration CopyData(NeloConfiguration rhs) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_CopyData(swigCPtr, NeloConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both this and OpNotEqual get their result from native code, not from comparing handles.
  /// </summary>
  public bool Equals(NeloConfiguration rhs) {
    bool ret = TridentPINVOKE.NeloConfiguration_Equals(swigCPtr, NeloConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NeloConfiguration rhs) {
    bool ret = TridentPINVOKE.NeloConfiguration_OpNotEqual(swigCPtr, NeloConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
