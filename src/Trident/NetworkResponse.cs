using System;
using System.Runtime.InteropServices;

namespace Trident {

/// <summary>
/// A response handed to a send callback. The native side frees it after the callback returns.
/// </summary>
public class NetworkResponse {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkResponse(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public int getStatusCode() {
    int ret = TridentPINVOKE.NetworkResponse_getStatusCode(swigCPtr);
    return ret;
  }

  public string getBody() {
    string ret = TridentPINVOKE.NetworkResponse_getBody(swigCPtr);
    return ret;
  }
}

}
