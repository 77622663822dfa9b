/*
 * Wraps a native notice service: it fetches notices and banners asynchronously, marks
 * notifications read, shows a board and reports version, type and whitelist status, all by passing
 * its handle to TridentPINVOKE functions. Each asynchronous request stores the caller's delegate
 * under a fresh integer id in a static dictionary shared by every instance. It then passes that id
 * to native code as the context pointer, along with a static wrapper method. When native code
 * calls the wrapper back, the wrapper turns raw pointers into managed objects, looks the id up,
 * invokes the stored delegate and then removes it.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

public class LCNoticeService : Service {
  /// <summary>
  /// Pointer to the object as the derived native type; the base class receives the upcast pointer
  /// instead. HandleRef keeps this wrapper reachable while a native call is using the pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Upcasts the native pointer before handing it to Service, so base members work on the
  /// base-class pointer while this class keeps the original one.
  /// </summary>
  internal LCNoticeService(IntPtr cPtr, bool cMemoryOwn) : base(TridentPINVOKE.LCNoticeService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The public constructor never takes ownership, so disposing such a wrapper only clears its
  /// handle.
  /// </summary>
  public LCNoticeService(IntPtr cPtr) : this(cPtr, false) {}

  /// <summary>
  /// Next context id: a request takes the current value and increments it under _callbacksLock, so
  /// the first request gets 0 and the next gets 1. Notice and banner requests share this counter,
  /// so a banner id can never find a notice delegate, and the casts in the wrappers hold.
  /// </summary>
  static int _callbackContextId = 0;
  /// <summary>
  /// Every read and write of _callbackContextId and _pendingCallbacks happens inside this lock.
  /// </summary>
  static object _callbacksLock = new object();
  /// <summary>
  /// Delegates waiting for a native reply, keyed by context id. An entry is added before the native
  /// call and is removed after its callback has run, or in the catch block when the native call
  /// throws.
  /// </summary>
  static System.Collections.Generic.Dictionary<int, System.Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int, System.Delegate>();

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
  /// NullReferenceException being thrown here.
  /// </summary>
  internal static HandleRef getCPtr(LCNoticeService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock serializes Dispose calls on this instance. Once the handle is zero, later calls only
  /// suppress finalization and dispose the base.
  /// </summary>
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

  [System.Obsolete("The API is deprecated from v1.2.1.")]
  public void setNoticeLanguage(string language) {
  }

  public delegate void GetNoticeCallbackDelegate(bool isSuccess, NotificationPayload payload, Error error);

  /// <summary>
  /// Registers the callback before starting the request, so a reply that arrives before _getNotice
  /// returns still finds its delegate. Example: with the counter at 5, the delegate is stored under
  /// 5 and IntPtr 5 travels to native code as the context.
  /// </summary>
  public void getNotice(bool isRequestToServer, GetNoticeCallbackDelegate callback) {
  // Native code calls this static wrapper; the user's delegate is reached only through the context
  // id.
  WrapperGetNoticeCallbackDelegate callbackWrapper = WrapperGetNoticeCallback;
    int ctx;
    lock (_callbacksLock) {
      ctx = _callbackContextId++;
      _pendingCallbacks.Add(ctx, callback);
    }
    _getNotice(isRequestToServer, callbackWrapper, new System.IntPtr(ctx));
  }

  /// <summary>
  /// Same flow as the other overload, but it also sends the notice types to request. If the native
  /// call throws, the registration is removed before rethrowing, so the dictionary keeps no
  /// delegate that will never be called.
  /// </summary>
  public void getNotice(bool isRequestToServer, LCNoticeServiceType[] noticeTypeList, GetNoticeCallbackDelegate callback) {
  WrapperGetNoticeCallbackDelegate callbackWrapper = WrapperGetNoticeCallback;
    int ctx;
    lock (_callbacksLock) {
      ctx = _callbackContextId++;
      _pendingCallbacks.Add(ctx, callback);
    }
    // Each enum value goes into the native IntList as its underlying int, in array order.
    IntList swigNoticeTypeList = new IntList();
    for (int noticeTypeListIndex = 0; noticeTypeListIndex < noticeTypeList.Length; ++noticeTypeListIndex) {
      swigNoticeTypeList.Add((int)noticeTypeList[noticeTypeListIndex]);
    }
    try {
      _getNotice(isRequestToServer, swigNoticeTypeList, callbackWrapper, new System.IntPtr(ctx));
    } catch {
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
      throw;
    }
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperGetNoticeCallbackDelegate))]
  static void WrapperGetNoticeCallback(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context) {
    // A zero payload or error pointer becomes null for the callback.
    NotificationPayload payload = payloadPtr != IntPtr.Zero ? new NotificationPayload(new NotificationPayload(payloadPtr, false)) : null;
    Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
    // Recovers the id that getNotice packed into the pointer; it fits in Int32 because it started
    // as one.
    int ctx = context.ToInt32();
    System.Delegate pendingCallback;
    bool pending;
    lock (_callbacksLock) {
      // Only the lookup holds the lock, so other threads can register or finish requests while the
      // user callback runs.
      pending = _pendingCallbacks.TryGetValue(ctx, out pendingCallback);
    }
    // An id with no entry, for example one already delivered, is ignored.
    if (pending) {
      try {
        var conv = (GetNoticeCallbackDelegate)pendingCallback;
        conv(isSuccess, payload, error);
      } catch(System.Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
      // The entry is dropped after the callback, whether it threw or not, so a later call with the
      // same id does nothing.
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
    }
  }

  public delegate void GetBannersCallbackDelegate(bool isSuccess, NotificationBannerInfoList bannerInfoList, Error error);

  /// <summary>
  /// Same registration and cleanup flow as getNotice, for the banners of one view id.
  /// </summary>
  public void getBanners(string viewId, GetBannersCallbackDelegate callback) {
  WrapperGetBannersCallbackDelegate callbackWrapper = WrapperGetBannersCallback;
    int ctx;
    lock (_callbacksLock) {
      ctx = _callbackContextId++;
      _pendingCallbacks.Add(ctx, callback);
    }
    try {
      _getBanners(viewId, callbackWrapper, new System.IntPtr(ctx));
    } catch {
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
      throw;
    }
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperGetBannersCallbackDelegate))]
  static void WrapperGetBannersCallback(bool isSuccess, IntPtr bannerListPtr, IntPtr errorPtr, IntPtr context) {
    // Zero pointers become null, as in WrapperGetNoticeCallback; the rest of the dispatch is
    // identical.
    NotificationBannerInfoList bannerInfoList = bannerListPtr != IntPtr.Zero ? new NotificationBannerInfoList(new NotificationBannerInfoList(bannerListPtr, false)) : null;
    Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
    int ctx = context.ToInt32();
    System.Delegate pendingCallback;
    bool pending;
    lock (_callbacksLock) {
      pending = _pendingCallbacks.TryGetValue(ctx, out pendingCallback);
    }
    if (pending) {
      try {
        var conv = (GetBannersCallbackDelegate)pendingCallback;
        conv(isSuccess, bannerInfoList, error);
      } catch(System.Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
      lock (_callbacksLock) {
        _pendingCallbacks.Remove(ctx);
      }
    }
  }

  public string moduleVersion() {
    string ret = TridentPINVOKE.LCNoticeService_moduleVersion(swigCPtr);
    return ret;
  }

  public override ServiceType type() {
    ServiceType ret = (ServiceType)TridentPINVOKE.LCNoticeService_type(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Sends the type list, wrapper and context, then rethrows any exception the native side left
  /// pending; the caller's catch relies on this to drop the registration.
  /// </summary>
  private void _getNotice(bool isRequestToServer, IntList noticeTypeList, WrapperGetNoticeCallbackDelegate callback, System.IntPtr context) {
    TridentPINVOKE.LCNoticeService__getNotice__SWIG_0(swigCPtr, isRequestToServer, IntList.getCPtr(noticeTypeList), callback, context);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getNotice(bool isRequestToServer, WrapperGetNoticeCallbackDelegate callback, System.IntPtr context) {
    TridentPINVOKE.LCNoticeService__getNotice__SWIG_1(swigCPtr, isRequestToServer, callback, context);
  }

  public void markNotificationRead(long notificationId) {
    TridentPINVOKE.LCNoticeService_markNotificationRead(swigCPtr, notificationId);
  }

  public bool isWhiteListUser() {
    bool ret = TridentPINVOKE.LCNoticeService_isWhiteListUser(swigCPtr);
    return ret;
  }

  private void _getBanners(string viewId, WrapperGetBannersCallbackDelegate callback, System.IntPtr context) {
    TridentPINVOKE.LCNoticeService__getBanners(swigCPtr, viewId, callback, context);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The category is passed as its underlying int, and a pending native exception is rethrown after
  /// the call.
  /// </summary>
  public void showBoard(LCNoticeServiceBoardCategory category, string documentId, string boardTitle) {
    TridentPINVOKE.LCNoticeService_showBoard(swigCPtr, (int)category, documentId, boardTitle);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.LCNoticeService_setDebugLevel(swigCPtr, (int)level);
  }

  /// <summary>
  /// Signatures that native code calls back through: results arrive as raw pointers plus the
  /// context given at request time.
  /// </summary>
  internal delegate void WrapperGetNoticeCallbackDelegate(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context);
  internal delegate void WrapperGetBannersCallbackDelegate(bool isSuccess, IntPtr bannerListPtr, IntPtr errorPtr, IntPtr context);
}

}
