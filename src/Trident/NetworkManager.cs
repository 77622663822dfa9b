/*
 * Wraps the native network manager. send starts an asynchronous request and later delivers a
 * NetworkResponse to the caller's delegate, getSharedNetworkManager wraps the native shared
 * instance, and setDebugLevel forwards a level. send stores the delegate under a new id in a
 * static dictionary and passes the id as context. The static WrapperNetworkResponseCallback looks
 * the id up, invokes the delegate and removes its entry; if the native call throws, send removes
 * the entry before rethrowing.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class NetworkManager : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The only public factory passes false. The class has no finalizer, so Dispose runs only when
  /// called.
  /// </summary>
  protected bool swigCMemOwn;

  internal NetworkManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  static int _callbackContextId = 0;
  static object _callbacksLock = new object();
  static System.Collections.Generic.Dictionary<int, System.Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int, System.Delegate>();

  internal static HandleRef getCPtr(NetworkManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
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

  public delegate void NetworkResponseCallbackDelegate(NetworkResponse response);

  /// <summary>
  /// Registers before sending, so an immediate reply finds its delegate. Example: with the counter
  /// at 3, the delegate is stored under 3 and IntPtr 3 is the context.
  /// </summary>
  public void send(NetworkRequest request, NetworkResponseCallbackDelegate callback) {
  WrapperNetworkResponseCallbackDelegate callbackWrapper = WrapperNetworkResponseCallback;
    int ctx;
    lock (_callbacksLock) {
      ctx = _callbackContextId++;
      _pendingCallbacks.Add(ctx, callback);
    }
    try {
      _send(request, callbackWrapper, new System.IntPtr(ctx));
    } catch {
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
      throw;
    }
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperNetworkResponseCallbackDelegate))]
  static void WrapperNetworkResponseCallback(IntPtr responsePtr, IntPtr context) {
    // A zero response pointer gives the callback null; otherwise the response wrapper does not own
    // its pointer and never deletes it.
    NetworkResponse response = responsePtr != IntPtr.Zero ? new NetworkResponse(responsePtr, false) : null;
    int ctx = context.ToInt32();
    System.Delegate pendingCallback;
    bool pending;
    lock (_callbacksLock) {
      pending = _pendingCallbacks.TryGetValue(ctx, out pendingCallback);
    }
    if (pending) {
      try {
        var conv = (NetworkResponseCallbackDelegate)pendingCallback;
        conv(response);
      } catch(System.Exception e) {
        // User exceptions are logged by message and not rethrown, and the entry is removed either
        // way.
        UnityEngine.Debug.Log(e.Message);
      }
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
    }
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.NetworkManager_setDebugLevel(swigCPtr, (int)level);
  }

  /// <summary>
  /// A zero native pointer yields null. Otherwise the wrapper does not own the pointer, so
  /// disposing it only clears its handle.
  /// </summary>
  public static NetworkManager getSharedNetworkManager() {
    IntPtr cPtr = TridentPINVOKE.NetworkManager_getSharedNetworkManager();
    NetworkManager ret = (cPtr == IntPtr.Zero) ? null : new NetworkManager(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Rethrows a pending native exception; send catches it to remove the registration first.
  /// </summary>
  private void _send(NetworkRequest request, WrapperNetworkResponseCallbackDelegate callback, System.IntPtr context) {
    TridentPINVOKE.NetworkManager__send(swigCPtr, NetworkRequest.getCPtr(request), callback, context);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Native code calls back with a raw response pointer and the context id that send supplied.
  /// </summary>
  internal delegate void WrapperNetworkResponseCallbackDelegate(IntPtr responsePtr, IntPtr context);
}

}
