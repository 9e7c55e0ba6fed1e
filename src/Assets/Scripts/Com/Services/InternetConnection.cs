/*
 * Connectivity check run as a Unity coroutine. It requests a fixed URL with WWW and calls
 * onSuccess if the request finished without an error, otherwise onFail. Either callback may be
 * null.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Com.Services
{
    public class InternetConnection {

        private const string CheckInternetURL = "http://google.com";

        public InternetConnection() {

        }

        public enum ConnectionLostMessage {
            buy = 0,
            restore = 1,
            transition = 2,
            none = 3
        }

        public static IEnumerator CheckConnection(Action onSuccess, Action onFail, ConnectionLostMessage messageType) {
            WWW checkInternet = new WWW(CheckInternetURL);
            // Yielding the WWW suspends the coroutine until the request completes.
            yield return checkInternet;
            if (string.IsNullOrEmpty(checkInternet.error)) {
                if (onSuccess != null) {
                    onSuccess();
                }
            } else {
                if (onFail != null) {
                    onFail();
                }
            }

        }
    }
}
