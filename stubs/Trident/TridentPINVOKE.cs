// Stand-in for the native Trident platform SDK (TridentPINVOKE, the SWIG layer over the native
// library, and SWIGPendingException). Each native object is kept as managed state behind its
// handle. A network send requests its URL over HTTP; notices, banners, the whitelist and cheat
// detection come from what the host's part registers here. Answers are called back on the player
// loop, as native code would call back later.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Trident
{
    public static class TridentPINVOKE
    {
        public class SWIGPendingException
        {
            [ThreadStatic] static Exception pending;

            public static bool Pending { get { return pending != null; } }

            /// <summary>
            /// A second exception set while one is pending is dropped here and the first one kept;
            /// SWIG's generated class throws an ApplicationException in that case instead.
            /// </summary>
            public static void Set(Exception e) { if (pending == null) pending = e; }

            public static Exception Retrieve()
            {
                Exception e = pending;
                pending = null;
                return e;
            }
        }

        // ---- the host's part ----

        /// <summary>The signed-in user, as the whitelist check sees it.</summary>
        public static string UserId = "";
        public static readonly HashSet<string> WhiteListUsers = new HashSet<string>();
        /// <summary>What detection reports: 0 clear, 1 cheat.</summary>
        public static int LitmusResult;
        public static readonly List<long> ReadNotifications = new List<long>();
        public static readonly List<(int category, string documentId, string title)> ShownBoards = new List<(int, string, string)>();
        public static int PatternDataUpdates;

        static readonly List<Notice> notices = new List<Notice>();
        static readonly Dictionary<string, List<string>> banners = new Dictionary<string, List<string>>();

        public static void RegisterNotice(long notificationId, int noticeType)
        {
            notices.Add(new Notice { id = notificationId, type = noticeType });
        }

        public static void RegisterBanner(string viewId, string banner)
        {
            if (!banners.ContainsKey(viewId)) banners[viewId] = new List<string>();
            banners[viewId].Add(banner);
        }

        /// <summary>A service object, as the SDK hands it out; serviceType is the ServiceType value.</summary>
        public static IntPtr CreateService(int serviceType)
        {
            return New(new ServiceData { type = serviceType });
        }

        /// <summary>Forgets every registration, pending answer and native object.</summary>
        public static void Reset()
        {
            UserId = "";
            WhiteListUsers.Clear();
            LitmusResult = 0;
            ReadNotifications.Clear();
            ShownBoards.Clear();
            PatternDataUpdates = 0;
            notices.Clear();
            banners.Clear();
            answers.Clear();
            lock (natives) { natives.Clear(); shared = IntPtr.Zero; }
        }

        // ---- native state ----

        class Response { public int statusCode; public string body; }
        class Notice { public long id; public int type; }
        class NetConfig { public ushort operations; public long cacheBytes; public int timeout; }
        class NaverConfig { public string key, secret; public bool isNull; }
        class NeloConfig { public string project = "", domain = "", stabilityKey = ""; public int port, phase; }
        class ServiceData { public int type, debugLevel; public List<Notice> cache = new List<Notice>(); }
        class Request { public string url; }
        class NoticeList { public List<Notice> items; }
        class BannerList { public List<string> items; }

        static readonly Dictionary<IntPtr, object> natives = new Dictionary<IntPtr, object>();
        static long nextHandle = 1;
        static IntPtr shared, nullNaver;

        static IntPtr New(object native)
        {
            lock (natives)
            {
                IntPtr h = new IntPtr(nextHandle++);
                natives[h] = native;
                return h;
            }
        }

        static T Get<T>(HandleRef h)
        {
            lock (natives) return (T)natives[h.Handle];
        }

        static void Delete(HandleRef h)
        {
            lock (natives) natives.Remove(h.Handle);
        }

        // A null reference or string argument sets the pending exception, as SWIG's checks do.
        static bool Null(HandleRef h, string name)
        {
            if (h.Handle != IntPtr.Zero) return false;
            SWIGPendingException.Set(new ArgumentNullException(name, name + " reference is null"));
            return true;
        }

        static bool Null(string s, string name)
        {
            if (s != null) return false;
            SWIGPendingException.Set(new ArgumentNullException(name, "null string"));
            return true;
        }

        // Answers are queued, from any thread, and called back on the next player-loop frame in the
        // order they came; those queued while a frame delivers wait for the next one.
        static readonly ConcurrentQueue<Action> answers = new ConcurrentQueue<Action>();

        static void Listen()
        {
            PlayerLoop.Tick -= Deliver;
            PlayerLoop.Tick += Deliver;
        }

        static void Later(Action call)
        {
            Listen();
            answers.Enqueue(call);
        }

        static void Deliver()
        {
            Action call;
            for (int n = answers.Count; n > 0 && answers.TryDequeue(out call); n--) call();
        }

        // The native side frees what it passed to a callback once the callback returns.
        static void Call(Delegate callback, object[] args, params IntPtr[] temporaries)
        {
            callback.DynamicInvoke(args);
            lock (natives) foreach (IntPtr h in temporaries) natives.Remove(h);
        }

        // ---- NetworkConfiguration ----

        public static ushort NetworkConfiguration_DEFAULT_MAX_OPERATIONS_get() { return 4; }
        public static long NetworkConfiguration_DEFAULT_MAX_CACHE_BYTES_get() { return 10L * 1024 * 1024; }
        public static int NetworkConfiguration_DEFAULT_TIMEOUT_SECONDS_get() { return 30; }

        public static IntPtr new_NetworkConfiguration__SWIG_0()
        {
            return New(new NetConfig { operations = NetworkConfiguration_DEFAULT_MAX_OPERATIONS_get(), cacheBytes = NetworkConfiguration_DEFAULT_MAX_CACHE_BYTES_get(), timeout = NetworkConfiguration_DEFAULT_TIMEOUT_SECONDS_get() });
        }

        public static IntPtr new_NetworkConfiguration__SWIG_1(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NetConfig c = Get<NetConfig>(rhs);
            return New(new NetConfig { operations = c.operations, cacheBytes = c.cacheBytes, timeout = c.timeout });
        }

        public static void delete_NetworkConfiguration(HandleRef self) { Delete(self); }
        public static ushort NetworkConfiguration_getMaximumOperationNumber(HandleRef self) { return Get<NetConfig>(self).operations; }
        public static long NetworkConfiguration_getMaximumCacheSize(HandleRef self) { return Get<NetConfig>(self).cacheBytes; }
        public static int NetworkConfiguration_getTimeOut(HandleRef self) { return Get<NetConfig>(self).timeout; }

        public static IntPtr NetworkConfiguration_setMaximumOperationNumber(HandleRef self, ushort number)
        {
            Get<NetConfig>(self).operations = number;
            return self.Handle;
        }

        public static IntPtr NetworkConfiguration_setMaximumCacheSize(HandleRef self, long size)
        {
            Get<NetConfig>(self).cacheBytes = size;
            return self.Handle;
        }

        public static IntPtr NetworkConfiguration_setTimeout(HandleRef self, int seconds)
        {
            Get<NetConfig>(self).timeout = seconds;
            return self.Handle;
        }

        public static IntPtr NetworkConfiguration_CopyData(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NetConfig c = Get<NetConfig>(self), r = Get<NetConfig>(rhs);
            c.operations = r.operations;
            c.cacheBytes = r.cacheBytes;
            c.timeout = r.timeout;
            return self.Handle;
        }

        public static bool NetworkConfiguration_Equals(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return false;
            NetConfig c = Get<NetConfig>(self), r = Get<NetConfig>(rhs);
            return c.operations == r.operations && c.cacheBytes == r.cacheBytes && c.timeout == r.timeout;
        }

        public static bool NetworkConfiguration_OpNotEqual(HandleRef self, HandleRef rhs)
        {
            bool equal = NetworkConfiguration_Equals(self, rhs);
            return !SWIGPendingException.Pending && !equal;
        }

        // ---- NaverAdapterConfiguration ----

        public static IntPtr new_NaverAdapterConfiguration__SWIG_0(string consumerKey, string consumerSecret)
        {
            if (Null(consumerKey, "consumerKey") || Null(consumerSecret, "consumerSecret")) return IntPtr.Zero;
            return New(new NaverConfig { key = consumerKey, secret = consumerSecret });
        }

        public static IntPtr new_NaverAdapterConfiguration__SWIG_1(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NaverConfig c = Get<NaverConfig>(rhs);
            return New(new NaverConfig { key = c.key, secret = c.secret, isNull = c.isNull });
        }

        public static void delete_NaverAdapterConfiguration(HandleRef self) { Delete(self); }

        public static IntPtr NaverAdapterConfiguration_Null()
        {
            lock (natives)
                if (!natives.ContainsKey(nullNaver)) nullNaver = New(new NaverConfig { key = "", secret = "", isNull = true });
            return nullNaver;
        }

        public static bool NaverAdapterConfiguration_isNull(HandleRef self) { return Get<NaverConfig>(self).isNull; }
        public static string NaverAdapterConfiguration_getConsumerKey(HandleRef self) { return Get<NaverConfig>(self).key; }
        public static string NaverAdapterConfiguration_getConsumerSecret(HandleRef self) { return Get<NaverConfig>(self).secret; }

        public static IntPtr NaverAdapterConfiguration_setConsumerKey(HandleRef self, string consumerKey)
        {
            if (Null(consumerKey, "consumerKey")) return IntPtr.Zero;
            Get<NaverConfig>(self).key = consumerKey;
            return self.Handle;
        }

        public static IntPtr NaverAdapterConfiguration_setConsumerSecret(HandleRef self, string consumerSecret)
        {
            if (Null(consumerSecret, "consumerSecret")) return IntPtr.Zero;
            Get<NaverConfig>(self).secret = consumerSecret;
            return self.Handle;
        }

        public static IntPtr NaverAdapterConfiguration_CopyData(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NaverConfig c = Get<NaverConfig>(self), r = Get<NaverConfig>(rhs);
            c.key = r.key;
            c.secret = r.secret;
            c.isNull = r.isNull;
            return self.Handle;
        }

        public static bool NaverAdapterConfiguration_Equals(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return false;
            NaverConfig c = Get<NaverConfig>(self), r = Get<NaverConfig>(rhs);
            return c.key == r.key && c.secret == r.secret && c.isNull == r.isNull;
        }

        public static bool NaverAdapterConfiguration_OpNotEqual(HandleRef self, HandleRef rhs)
        {
            bool equal = NaverAdapterConfiguration_Equals(self, rhs);
            return !SWIGPendingException.Pending && !equal;
        }

        // ---- NeloConfiguration ----

        public static IntPtr new_NeloConfiguration__SWIG_0() { return New(new NeloConfig()); }

        public static IntPtr new_NeloConfiguration__SWIG_1(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NeloConfig c = Get<NeloConfig>(rhs);
            return New(new NeloConfig { project = c.project, domain = c.domain, stabilityKey = c.stabilityKey, port = c.port, phase = c.phase });
        }

        public static void delete_NeloConfiguration(HandleRef self) { Delete(self); }
        public static string NeloConfiguration_getProjectName(HandleRef self) { return Get<NeloConfig>(self).project; }
        public static string NeloConfiguration_getServerDomain(HandleRef self) { return Get<NeloConfig>(self).domain; }
        public static int NeloConfiguration_getServerPort(HandleRef self) { return Get<NeloConfig>(self).port; }
        public static string NeloConfiguration_getStabilityKey(HandleRef self) { return Get<NeloConfig>(self).stabilityKey; }
        public static int NeloConfiguration_getApplicationPhase(HandleRef self) { return Get<NeloConfig>(self).phase; }

        public static IntPtr NeloConfiguration_setProjectName(HandleRef self, string projectName)
        {
            if (Null(projectName, "projectName")) return IntPtr.Zero;
            Get<NeloConfig>(self).project = projectName;
            return self.Handle;
        }

        public static IntPtr NeloConfiguration_setServerDomain(HandleRef self, string serverDomain)
        {
            if (Null(serverDomain, "serverDomain")) return IntPtr.Zero;
            Get<NeloConfig>(self).domain = serverDomain;
            return self.Handle;
        }

        public static IntPtr NeloConfiguration_setServerPort(HandleRef self, int serverPort)
        {
            Get<NeloConfig>(self).port = serverPort;
            return self.Handle;
        }

        public static IntPtr NeloConfiguration_setStabilityKey(HandleRef self, string stabilityKey)
        {
            if (Null(stabilityKey, "stabilityKey")) return IntPtr.Zero;
            Get<NeloConfig>(self).stabilityKey = stabilityKey;
            return self.Handle;
        }

        public static IntPtr NeloConfiguration_CopyData(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            NeloConfig c = Get<NeloConfig>(self), r = Get<NeloConfig>(rhs);
            c.project = r.project;
            c.domain = r.domain;
            c.stabilityKey = r.stabilityKey;
            c.port = r.port;
            c.phase = r.phase;
            return self.Handle;
        }

        public static bool NeloConfiguration_Equals(HandleRef self, HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return false;
            NeloConfig c = Get<NeloConfig>(self), r = Get<NeloConfig>(rhs);
            return c.project == r.project && c.domain == r.domain && c.stabilityKey == r.stabilityKey && c.port == r.port && c.phase == r.phase;
        }

        public static bool NeloConfiguration_OpNotEqual(HandleRef self, HandleRef rhs)
        {
            bool equal = NeloConfiguration_Equals(self, rhs);
            return !SWIGPendingException.Pending && !equal;
        }

        // ---- NetworkManager, NetworkRequest, NetworkResponse ----

        public static IntPtr NetworkManager_getSharedNetworkManager()
        {
            lock (natives)
                if (!natives.ContainsKey(shared)) shared = New(new ServiceData());
            return shared;
        }

        public static void NetworkManager_setDebugLevel(HandleRef self, int level) { Get<ServiceData>(self).debugLevel = level; }

        public static void NetworkManager__send(HandleRef self, HandleRef request, Delegate callback, IntPtr context)
        {
            if (Null(request, "request")) return;
            Listen();
            Send(Get<Request>(request).url, callback, context);
        }

        static readonly HttpClient client = new HttpClient();

        // The request runs on the HTTP client's threads. Any status is an answer; no answer at all (a
        // bad URL, no server) calls back with no response, which the wrapper hands on as null.
        static async void Send(string url, Delegate callback, IntPtr context)
        {
            Response r = null;
            try
            {
                using (HttpResponseMessage m = await client.GetAsync(url).ConfigureAwait(false))
                    r = new Response { statusCode = (int)m.StatusCode, body = await m.Content.ReadAsStringAsync().ConfigureAwait(false) };
            }
            catch (Exception)
            {
            }
            answers.Enqueue(() =>
            {
                IntPtr response = r == null ? IntPtr.Zero : New(r);
                Call(callback, new object[] { response, context }, response);
            });
        }

        public static IntPtr new_NetworkRequest(string url)
        {
            if (Null(url, "url")) return IntPtr.Zero;
            return New(new Request { url = url });
        }

        public static void delete_NetworkRequest(HandleRef self) { Delete(self); }
        public static int NetworkResponse_getStatusCode(HandleRef self) { return Get<Response>(self).statusCode; }
        public static string NetworkResponse_getBody(HandleRef self) { return Get<Response>(self).body; }

        // ---- services ----

        public static IntPtr LCNoticeService_SWIGUpcast(IntPtr cPtr) { return cPtr; }
        public static IntPtr LitmusService_SWIGUpcast(IntPtr cPtr) { return cPtr; }
        public static int Service_type(HandleRef self) { return Get<ServiceData>(self).type; }
        public static int LCNoticeService_type(HandleRef self) { return Get<ServiceData>(self).type; }
        public static int LitmusService_type(HandleRef self) { return Get<ServiceData>(self).type; }
        public static string LCNoticeService_moduleVersion(HandleRef self) { return "stand-in"; }
        public static string LitmusService_getVersion(HandleRef self) { return "stand-in"; }
        public static void LCNoticeService_setDebugLevel(HandleRef self, int level) { Get<ServiceData>(self).debugLevel = level; }
        public static void LitmusService_setDebugLevel(HandleRef self, int level) { Get<ServiceData>(self).debugLevel = level; }

        public static IntPtr new_IntList() { return New(new List<int>()); }
        public static void delete_IntList(HandleRef self) { Delete(self); }
        public static void IntList_Add(HandleRef self, int x) { Get<List<int>>(self).Add(x); }

        public static void LCNoticeService__getNotice__SWIG_0(HandleRef self, bool isRequestToServer, HandleRef noticeTypeList, Delegate callback, IntPtr context)
        {
            if (Null(noticeTypeList, "noticeTypeList")) return;
            GetNotice(self, isRequestToServer, new List<int>(Get<List<int>>(noticeTypeList)), callback, context);
        }

        public static void LCNoticeService__getNotice__SWIG_1(HandleRef self, bool isRequestToServer, Delegate callback, IntPtr context)
        {
            GetNotice(self, isRequestToServer, null, callback, context);
        }

        // A server request refreshes the service's cache; otherwise the cache answers.
        static void GetNotice(HandleRef self, bool isRequestToServer, List<int> types, Delegate callback, IntPtr context)
        {
            ServiceData service = Get<ServiceData>(self);
            if (isRequestToServer) service.cache = new List<Notice>(notices);
            List<Notice> items = service.cache.FindAll(n => types == null || types.Contains(n.type));
            Later(() =>
            {
                IntPtr payload = New(new NoticeList { items = items });
                Call(callback, new object[] { true, payload, IntPtr.Zero, context }, payload);
            });
        }

        public static void LCNoticeService__getBanners(HandleRef self, string viewId, Delegate callback, IntPtr context)
        {
            if (Null(viewId, "viewId")) return;
            List<string> items;
            items = banners.TryGetValue(viewId, out items) ? new List<string>(items) : new List<string>();
            Later(() =>
            {
                IntPtr list = New(new BannerList { items = items });
                Call(callback, new object[] { true, list, IntPtr.Zero, context }, list);
            });
        }

        public static void LCNoticeService_markNotificationRead(HandleRef self, long notificationId) { ReadNotifications.Add(notificationId); }

        public static bool LCNoticeService_isWhiteListUser(HandleRef self) { return WhiteListUsers.Contains(UserId); }

        public static void LCNoticeService_showBoard(HandleRef self, int category, string documentId, string boardTitle)
        {
            if (Null(documentId, "documentId") || Null(boardTitle, "boardTitle")) return;
            ShownBoards.Add((category, documentId, boardTitle));
        }

        public static void LitmusService__detect(HandleRef self, Delegate callback, IntPtr context)
        {
            int result = LitmusResult;
            Later(() => Call(callback, new object[] { result, context }));
        }

        public static void LitmusService_updatePatternData(HandleRef self) { PatternDataUpdates++; }

        // ---- Error, NotificationPayload, NotificationBannerInfoList ----

        public static IntPtr new_Error(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            return New(Get<object>(rhs));
        }

        public static void delete_Error(HandleRef self) { Delete(self); }

        public static IntPtr new_NotificationPayload(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            return New(new NoticeList { items = new List<Notice>(Get<NoticeList>(rhs).items) });
        }

        public static void delete_NotificationPayload(HandleRef self) { Delete(self); }
        public static int NotificationPayload_getNotificationCount(HandleRef self) { return Get<NoticeList>(self).items.Count; }
        public static long NotificationPayload_getNotificationId(HandleRef self, int index) { return Get<NoticeList>(self).items[index].id; }

        public static IntPtr new_NotificationBannerInfoList(HandleRef rhs)
        {
            if (Null(rhs, "rhs")) return IntPtr.Zero;
            return New(new BannerList { items = new List<string>(Get<BannerList>(rhs).items) });
        }

        public static void delete_NotificationBannerInfoList(HandleRef self) { Delete(self); }
        public static int NotificationBannerInfoList_size(HandleRef self) { return Get<BannerList>(self).items.Count; }
    }
}
