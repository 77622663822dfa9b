// Stands in for BestHTTP's cookie jar (BestHTTP is not here): the cookies the game's connections
// send, which the Socket.IO stand-in adds to its handshake as BestHTTP does.
using System;
using System.Collections.Generic;

namespace BestHTTP.Cookies
{
    public static class CookieJar
    {
        private static readonly List<Cookie> cookies = new List<Cookie>();

        /// <summary>Stores the cookie for the uri's host, in place of one with the same name.</summary>
        public static void Set(Uri uri, Cookie cookie)
        {
            cookie.Domain = uri.Host;
            cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain);
            cookies.Add(cookie);
        }

        public static List<Cookie> Get(Uri uri)
        {
            return cookies.FindAll(c => c.Domain == uri.Host);
        }

        public static List<Cookie> GetAll()
        {
            return new List<Cookie>(cookies);
        }
    }

    public class Cookie
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        public string Domain { get; set; }
        public DateTime LastAccess { get; set; }

        public Cookie(string name, string value)
        {
            Name = name;
            Value = value;
            LastAccess = DateTime.UtcNow;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }
}
