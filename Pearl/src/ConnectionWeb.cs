/*
 * Posts a form of name and value fields to the server and routes the outcome to the caller's
 * callbacks. Every CreateRequest and CreateRequestWithResult overload narrows down to Send, which
 * starts the Request coroutine on PearlRunner.Instance. The call therefore returns before any
 * answer arrives, and the callbacks run later from Unity's frame loop. Request builds a WWWForm
 * and waits for the post. On success it passes the response body to onResult; otherwise it may
 * show a dialog and raise the reachability event before calling onError.
 */
using System.Collections;
using Pearl.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Pearl
{
    /// <summary>
    /// A named field of a request or of an answer.
    /// </summary>
    public struct ContainerString
    {
        public string name;
        public string value;

        public ContainerString(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }

    /// <summary>
    /// Sends named fields to the game's web server (GameManager.ServerAddress plus the relative url) and hands the answer
    /// to the result actions, or a refusal or network error to the error actions. With useErrorInfo the player is shown
    /// the error; a network error raises "InternetReachability" false; with log, the request is written to the log.
    /// </summary>
    public static class ConnectionWeb
    {
        /// <summary>
        /// With no error action given, the error path invokes an array holding only null, which
        /// Invoke skips, so a failure surfaces only through the dialog and the event.
        /// </summary>
        public static void CreateRequest(ref UnityAction resultAction, ref string url, bool useErrorInfo, bool log, params ContainerString[] fields)
        {
            UnityAction errorAction = null;
            CreateRequest(ref resultAction, ref errorAction, ref url, useErrorInfo, log, fields);
        }

        public static void CreateRequest(ref UnityAction resultAction, ref UnityAction errorAction, ref string url, bool useErrorInfo, bool log, params ContainerString[] fields)
        {
            // Wrapping each delegate in a one-element array lets the array overload serve this
            // case; a null delegate becomes a null element that Invoke skips.
            UnityAction[] resultActions = { resultAction };
            UnityAction[] errorActions = { errorAction };
            CreateRequest(ref resultActions, ref errorActions, ref url, useErrorInfo, log, fields);
        }

        public static void CreateRequest(ref UnityAction[] resultActions, ref UnityAction[] errorActions, ref string url, bool useErrorInfo, bool log, params ContainerString[] fields)
        {
            // Lambdas cannot capture ref parameters, so the arrays are copied into locals first;
            // the arrays captured are the ones passed at call time, and reassigning the caller's
            // variables afterwards does not change which actions run.
            UnityAction[] results = resultActions, errors = errorActions;
            Send(url, useErrorInfo, log, fields, _ => Invoke(results), () => Invoke(errors));
        }

        public static void CreateRequestWithResult(ref UnityAction<string> resultAction, ref string url, bool useErrorInfo, bool log, params ContainerString[] fields)
        {
            UnityAction errorAction = null;
            CreateRequestWithResult(ref resultAction, ref errorAction, ref url, useErrorInfo, log, fields);
        }

        public static void CreateRequestWithResult(ref UnityAction<string> resultAction, ref UnityAction errorAction, ref string url, bool useErrorInfo, bool log, params ContainerString[] fields)
        {
            UnityAction<string> result = resultAction;
            UnityAction error = errorAction;
            // The null-conditional calls let a null result or error action pass silently instead
            // of throwing when the answer arrives.
            Send(url, useErrorInfo, log, fields, text => result?.Invoke(text), () => error?.Invoke());
        }

        private static void Invoke(UnityAction[] actions)
        {
            // A null array counts as empty and null elements are skipped, so missing callbacks
            // never throw at completion.
            foreach (UnityAction action in actions ?? new UnityAction[0])
            {
                action?.Invoke();
            }
        }

        private static void Send(string url, bool useErrorInfo, bool log, ContainerString[] fields, UnityAction<string> onResult, UnityAction onError)
        {
            // PearlRunner.Instance must exist when this runs; if its object is destroyed or
            // deactivated mid-request, the coroutine stops and no callback runs.
            PearlRunner.Instance.StartCoroutine(Request(url, useErrorInfo, log, fields, onResult, onError));
        }

        private static IEnumerator Request(string url, bool useErrorInfo, bool log, ContainerString[] fields, UnityAction<string> onResult, UnityAction onError)
        {
            var form = new WWWForm();
            foreach (ContainerString field in fields)
            {
                form.AddField(field.name, field.value);
            }

            using UnityWebRequest request = UnityWebRequest.Post(GameManager.ServerAddress + url, form);
            yield return request.SendWebRequest();
            if (log)
            {
                // Logs the relative url and the result enum, for example "login: Success".
                Debug.Log($"{url}: {request.result}");
            }

            if (request.result == UnityWebRequest.Result.Success)
            {
                onResult(request.downloadHandler.text);
                yield break;
            }

            // Only ConnectionError counts as a network problem; a ProtocolError or
            // DataProcessingError shows the response body instead and does not raise the
            // reachability event.
            bool connectionError = request.result == UnityWebRequest.Result.ConnectionError;
            if (useErrorInfo)
            {
                // The first argument is a key into the localization table, while the second is
                // shown as raw text.
                GameUtilities.GenerateQuestionarieUI("error", connectionError ? request.error : request.downloadHandler.text, "confirm");
            }

            if (connectionError)
            {
                // Only listeners registered as UnityAction<bool> under this name receive false,
                // because Call filters by delegate type; parameterless listeners are skipped.
                PearlEventsManager.CallEvent("InternetReachability", PearlEventType.Normal, false);
            }

            // Runs after the dialog and the event, on every non-success result.
            onError();
        }
    }
}
