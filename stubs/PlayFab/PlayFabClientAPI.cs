// Stand-in for the PlayFab client SDK: signs in with an id derived from the device id and prints the player events it is sent.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        UnknownError,
        InvalidParams,
        InvalidRequest,
        InvalidContentType,
        InvalidAPIEndpoint,
        ConcurrentEditError,
        DownstreamServiceUnavailable,
        APIClientRequestRateLimitExceeded,
        OverLimit,
        DataUpdateRateExceeded,
        APIConcurrentRequestLimitExceeded,
        NotAuthorized,
        AccountNotFound,
        AccountBanned,
        InvalidTitleId,
        NotAuthenticated,
        APIRequestsDisabledForTitle,
        ProfileDoesNotExist,
        NotAuthorizedByTitle,
        AccountDeleted,
        TitleDeleted
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return $"{Error}: {ErrorMessage}";
        }
    }

    public static class PlayFabClientAPI
    {
        private static string playFabId;

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login("AndroidDeviceID", request.AndroidDeviceId, resultCallback);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login("CustomID", request.CustomId, resultCallback);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login("IOSDeviceID", request.DeviceId, resultCallback);
        }

        /// <summary>Before any login the call is refused as NotAuthorized, as the service refuses a call without a session.</summary>
        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (playFabId == null)
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.NotAuthorized, ErrorMessage = "Must be logged in to call this method" });
                return;
            }

            Debug.Log($"[PlayFab] {playFabId} event {request.EventName} at {request.Timestamp:u}: "
                + string.Join(", ", request.Body.Select(p => $"{p.Key}={p.Value}")));
            // This callback runs within this call, while the SDK calls back only once the service
            // has answered.
            resultCallback(new WriteEventResponse());
        }

        /// <summary>
        /// Every login here succeeds within the calling method and the error callback is never
        /// used, whereas the SDK sends the request to the service and calls back later, possibly
        /// with an error.
        /// </summary>
        private static void Login(string method, string id, Action<LoginResult> resultCallback)
        {
            // An account id is 16 hex digits; the same device id always gives the same one.
            playFabId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id))).Substring(0, 16);
            Debug.Log($"[PlayFab] LoginWith{method} {id}: {playFabId}");
            resultCallback(new LoginResult { PlayFabId = playFabId });
        }
    }
}
