/*
 * Stores a PlayFab player-event request in a form the engine can serialize, splitting the body
 * into parallel key and value string arrays and the timestamp into a binary long. GetRequest
 * returns the original request while it is still held and otherwise rebuilds one from the stored
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lormero.PlayFab.ClientModels
{
    // This is only needed since Unity doesn't serialize dictionaries in Undo operations, nor can we serialize object
    // types (which in this case the body dictionary uses for its values)
    [Serializable]
    public class WriteClientPlayerEventRequest
    {
        [SerializeField]
        private string eventName;

        [SerializeField]
        private long? date;

        [SerializeField]
        private string[] BodyKeys;

        [SerializeField]
        private string[] BodyValues;

        /// <summary>
        /// This field is not serialized, so it is null after the object is restored and GetRequest
        /// falls back to the arrays.
        /// </summary>
        private global::PlayFab.ClientModels.WriteClientPlayerEventRequest requestCache;

        public WriteClientPlayerEventRequest() { }

        public WriteClientPlayerEventRequest(global::PlayFab.ClientModels.WriteClientPlayerEventRequest request)
        {
            eventName = request.EventName;
            date = request.Timestamp?.ToBinary();
            BodyKeys = request.Body.Keys.ToArray();
            // Keys and Values of one dictionary enumerate in matching order, which keeps index i
            // of both arrays paired. Each value must be non-null for ToString.
            BodyValues = request.Body.Values.Select(x => x.ToString()).ToArray();

            requestCache = request;
        }

        public global::PlayFab.ClientModels.WriteClientPlayerEventRequest GetRequest()
        {
            try
            {
                if (requestCache != null)
                {
                    return requestCache;
                }

                var request = new global::PlayFab.ClientModels.WriteClientPlayerEventRequest();
                request.EventName = eventName;

                if (date.HasValue)
                {
                    request.Timestamp = DateTime.FromBinary(date.Value);
                }

                request.Body = new Dictionary<string, object>(BodyKeys.Length);

                for (int i = 0; i < BodyKeys.Length; ++i)
                {
                    // A rebuilt body holds strings only, even where the original held numbers.
                    // Arrays of different lengths or a repeated key throw here and end in the
                    // catch, which logs the exception and returns null.
                    request.Body.Add(BodyKeys[i], BodyValues[i]);
                }

                return request;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
