/*
 * Wraps a native int list by handle: the public constructor creates one that the wrapper owns, Add
 * hands each value to the native list, and Dispose or the finalizer deletes an owned list once,
 * then zeroes the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class IntList : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IntList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public IntList() : this(TridentPINVOKE.new_IntList(), true) {
  }

  internal static HandleRef getCPtr(IntList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntList() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_IntList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public void Add(int x) {
    TridentPINVOKE.IntList_Add(swigCPtr, x);
  }
}

}
