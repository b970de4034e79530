using System;
using PlayFab;
using Lormero.PlayFab.ClientModels;

public partial class PlayFabAnalyticsEventHandler
{
    /// <summary>
    /// Writes the event to PlayFab. An exception from the SDK is handled as an error without a
    /// PlayFabError, so the event is queued again.
    /// </summary>
    public void Send(WriteClientPlayerEventRequest eventRequest)
    {
        try
        {
            PlayFabClientAPI.WritePlayerEvent(eventRequest.GetRequest(),
                response => OnWriteEventResponse(eventRequest, response),
                error => OnSendError(eventRequest, error));
        }
        catch (Exception)
        {
            OnSendError(eventRequest, null);
        }
    }
}
