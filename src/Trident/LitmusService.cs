/*
 * Wraps a native detection service: detect starts an asynchronous check that reports a
 * LitmusDetectionResult through a delegate, while other methods refresh pattern data, return
 * version and type, and set the debug level. The delegate is stored under a new integer id in a
 * static dictionary, and the id travels to native code as the context pointer. The static
 * WrapperLitmusCallback then looks the id up, invokes the delegate and removes its entry.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class LitmusService : Service {
  private HandleRef swigCPtr;

  internal LitmusService(IntPtr cPtr, bool cMemoryOwn) : base(TridentPINVOKE.LitmusService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public LitmusService(IntPtr cPtr) : this(cPtr, false) {}

  static int _callbackContextId = 0;
  static object _callbacksLock = new object();
  static System.Collections.Generic.Dictionary<int, System.Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int, System.Delegate>();

  /// <summary>
  /// The native int result is cast to this enum, so 0 maps to LitmusClear and 1 to LitmusCheat; any
  /// other int becomes an unnamed enum value.
  /// </summary>
  public enum LitmusDetectionResult
  {
    LitmusClear,
    LitmusCheat,
  }

  internal static HandleRef getCPtr(LitmusService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public delegate void LitmusCallbackDelegate(LitmusDetectionResult detectionResult);

  /// <summary>
  /// The delegate is registered before _detect runs, so an immediate reply still finds it.
  /// </summary>
  public void detect(LitmusCallbackDelegate callback) {
  WrapperLitmusCallbackDelegate callbackWrapper = WrapperLitmusCallback;
    int ctx;
    lock (_callbacksLock) {
      ctx = _callbackContextId++;
      _pendingCallbacks.Add(ctx, callback);
    }
    _detect(callbackWrapper, new System.IntPtr(ctx));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperLitmusCallbackDelegate))]
  static void WrapperLitmusCallback(int result, IntPtr context) {
    int ctx = context.ToInt32();
    System.Delegate pendingCallback;
    bool pending;
    lock (_callbacksLock) {
      pending = _pendingCallbacks.TryGetValue(ctx, out pendingCallback);
    }
    if (pending) {
      try {
        var conv = (LitmusCallbackDelegate)pendingCallback;
        conv((LitmusDetectionResult)result);
      } catch(System.Exception e) {
        // User exceptions are logged by message and swallowed, and the entry is still removed
        // afterwards.
        UnityEngine.Debug.Log(e.Message);
      }
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
    }
  }

  public override ServiceType type() {
    ServiceType ret = (ServiceType)TridentPINVOKE.LitmusService_type(swigCPtr);
    return ret;
  }

  public void updatePatternData() {
    TridentPINVOKE.LitmusService_updatePatternData(swigCPtr);
  }

  public string getVersion() {
    string ret = TridentPINVOKE.LitmusService_getVersion(swigCPtr);
    return ret;
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.LitmusService_setDebugLevel(swigCPtr, (int)level);
  }

  private void _detect(WrapperLitmusCallbackDelegate callback, System.IntPtr context) {
    TridentPINVOKE.LitmusService__detect(swigCPtr, callback, context);
  }

  internal delegate void WrapperLitmusCallbackDelegate(int result, IntPtr context);
}

}
