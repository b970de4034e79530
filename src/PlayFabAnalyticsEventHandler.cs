/*
 * Queues PlayFab analytics events and retries failed ones from a single coroutine with growing
 * delays. The queue is the session's own UnsentEvents list, so pending events live as long as that
 * session state does, and the constructor starts sending again if any are left. Error callbacks
 * either put the event back at the end of the queue, drop it, or report it as a new error event.
 */
using PlayFab;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lormero.PlayFab.ClientModels;

public partial class PlayFabAnalyticsEventHandler
{
    private readonly List<WriteClientPlayerEventRequest> enqueuedEvents;
    private Coroutine sendLoop;
    /// <summary>
    /// Seconds to wait before each queued send. It is doubled up to 60 on each attempt and reset to
    /// 1 by any successful response.
    /// </summary>
    private int retryInterval = 1;

    public PlayFabAnalyticsEventHandler()
    {
        enqueuedEvents = ApplicationSession.Instance.Analytics.UnsentEvents;

        if (enqueuedEvents.Count > 0)
        {
            RunSendLoop();
        }
    }

    private void OnWriteEventResponse(WriteClientPlayerEventRequest eventRequest, PlayFab.ClientModels.WriteEventResponse response)
    {
        retryInterval = 1; // reset the failure retry interval
        Debug.Log($"[Analytics] Sent: {eventRequest.GetRequest()?.EventName}".ToColor(ColorPresets.Tan));
    }

    private void OnSendError(WriteClientPlayerEventRequest eventRequest, PlayFabError error)
    {
        if (error == null) // Not a PlayFabError: Exception from SDK
        {
            RequeueEventRequest(eventRequest);

            return;
        }

        string message = error.GenerateErrorReport();
        Debug.LogError(message);

        // Transient codes requeue the event, and NotAuthorized starts a new login before
        // requeueing. Account and title codes drop the event with only the log above. Every other
        // code is reported through AnalyticsManager.LogError.
        switch (error.Error)
        {
            case PlayFabErrorCode.InvalidAPIEndpoint:
            case PlayFabErrorCode.ConcurrentEditError:
            case PlayFabErrorCode.DownstreamServiceUnavailable:
            case PlayFabErrorCode.APIClientRequestRateLimitExceeded:
            case PlayFabErrorCode.OverLimit:
            case PlayFabErrorCode.DataUpdateRateExceeded:
            case PlayFabErrorCode.APIConcurrentRequestLimitExceeded:
                RequeueEventRequest(eventRequest);
                break;
            case PlayFabErrorCode.NotAuthorized:
                ApplicationSession.Instance.User.Login();
                RequeueEventRequest(eventRequest);
                break;

            case PlayFabErrorCode.AccountNotFound:
            case PlayFabErrorCode.AccountBanned:
            case PlayFabErrorCode.InvalidTitleId:
            case PlayFabErrorCode.NotAuthenticated:
            case PlayFabErrorCode.APIRequestsDisabledForTitle:
            case PlayFabErrorCode.ProfileDoesNotExist:
            case PlayFabErrorCode.NotAuthorizedByTitle:
            case PlayFabErrorCode.AccountDeleted:
            case PlayFabErrorCode.TitleDeleted:
                break;

            case PlayFabErrorCode.InvalidParams:
            case PlayFabErrorCode.InvalidRequest:
            case PlayFabErrorCode.UnknownError:
            case PlayFabErrorCode.InvalidContentType:
            default:
                PlayFab.ClientModels.WriteClientPlayerEventRequest request = eventRequest.GetRequest();
                // LogError is itself sent to PlayFab, so this report enters the same handler as a
                // new queued event.
                AnalyticsManager.LogError($"Analytics Send Error. {error.Error}: {message}. " +
                        $"EventName: {request?.EventName}, " +
                        $"SentTimeStamp:{request?.Timestamp}, " +
                        $"UtcNow={DateTime.UtcNow}");
                break;
        }
    }

    private void RequeueEventRequest(WriteClientPlayerEventRequest eventRequest)
    {
        // Appends at the end, so a retried event waits behind everything already queued.
        enqueuedEvents.Add(eventRequest);
        RunSendLoop();
    }

    private void RunSendLoop()
    {
        // The coroutine is started at most once and sendLoop is never cleared, so after the first
        // start the loop keeps running and later calls do nothing.
        if (sendLoop == null)
        {
            sendLoop = CoroutineRunner.StartCoroutine(SendLoop());
        }
    }

    private IEnumerator SendLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(retryInterval);

            if (enqueuedEvents.Count > 0)
            {
                // Because the interval doubles before each send, consecutive attempts with no
                // successful response wait 1, 2, 4, 8, 16, 32 and then 60 seconds.
                retryInterval = Mathf.Min(retryInterval * 2, 60);
                Send(enqueuedEvents[0]);
                enqueuedEvents.RemoveAt(0);
            }
        }
    }
}
