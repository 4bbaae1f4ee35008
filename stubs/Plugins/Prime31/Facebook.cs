// Stand-in for Prime31's Facebook plugin (not on this machine): no request reaches a server; each one completes with the error "offline" and no access token is held.
using System;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb
    {
        GET
    }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();

        public string accessToken = string.Empty;

        public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
        {
            Fail("graphRequest " + graphPath, completionHandler);
        }

        public void postImage(byte[] image, string message, Action<string, object> completionHandler)
        {
            Fail("postImage " + message, completionHandler);
        }

        public void postMessage(string message, Action<string, object> completionHandler)
        {
            Fail("postMessage " + message, completionHandler);
        }

        public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
        {
            Fail("postMessageWithLink " + message, completionHandler);
        }

        public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
        {
            Fail("postMessageWithLinkAndLinkToImage " + message, completionHandler);
        }

        /// <summary>
        /// Every request answers at once: the handler runs before the request method returns,
        /// whereas a real request answers later, once the network replies.
        /// </summary>
        static void Fail(string request, Action<string, object> completionHandler)
        {
            Debug.Log("Facebook: " + request + ": offline");
            if (completionHandler != null)
                completionHandler("offline", null);
        }
    }
}
