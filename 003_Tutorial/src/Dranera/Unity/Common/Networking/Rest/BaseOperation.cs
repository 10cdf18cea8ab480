using System;
using System.Collections.Generic;
using System.Text;
using Dranera.Unity.Common.Core;
using Newtonsoft.Json;

namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// A REST request and the handling of its reply: a 2xx body is read as the success type and
    /// raises Succeeded; any other status goes to ProcessResponseError with the error data read from
    /// the body, when the failure handler says the body can be read.
    /// </summary>
    public abstract class BaseOperation<TSucceededArgs> : IAsyncOperation<TSucceededArgs>, IBaseOperation
    {
        private readonly IRestClient webClient;
        private readonly string url;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private byte[] content;

        protected BaseOperation(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler, string url, IDataSerializer serializer)
        {
            AssertUtils.NotNull(webClient, "webClient");
            AssertUtils.NotNull(operationsFailureHandler, "operationsFailureHandler");
            AssertUtils.NotEmpty(url, "url");
            AssertUtils.NotNull(serializer, "serializer");

            this.webClient = webClient;
            this.url = url;
            OperationsFailureHandler = operationsFailureHandler;
            Serializer = serializer;
        }

        public event Action<TSucceededArgs> Succeeded;

        string IBaseOperation.Url
        {
            get { return url; }
        }

        RequestType IBaseOperation.RequestType
        {
            get { return RestRequestType; }
        }

        IDictionary<string, string> IBaseOperation.Headers
        {
            get { return headers; }
        }

        byte[] IBaseOperation.Content
        {
            get { return content; }
        }

        protected IBaseOperationsFailureHandler OperationsFailureHandler { get; private set; }

        protected IDataSerializer Serializer { get; private set; }

        protected RequestType RestRequestType { get; set; }

        /// <summary>
        /// The round trip time of the last reply.
        /// </summary>
        protected TimeSpan RTT { get; private set; }

        protected string NetworkingLogTag
        {
            get { return LogTags.NETWORKING; }
        }

        public void Send()
        {
            webClient.SendRequest(this);
        }

        /// <summary>
        /// Sets the body: the content serialized as a value of T.
        /// </summary>
        public void SetRequestContent<T>(T requestContent)
        {
            content = Encoding.UTF8.GetBytes(Serializer.Serialize(requestContent, typeof(T)));
        }

        void IBaseOperation.ProcessResponse(HttpResponse response, TimeSpan roundTripTime)
        {
            AssertUtils.NotNull(response, "response");

            RTT = roundTripTime;
            int statusCode = (int)response.StatusCode;
            Logger.Log(string.Format("{0} got {1} in {2} ms from {3}", GetType().Name, statusCode, (int)roundTripTime.TotalMilliseconds, url), NetworkingLogTag);

            if (statusCode >= 200 && statusCode < 300)
            {
                HandleSuccess(response);
            }
            else
            {
                HandleError(response);
            }
        }

        protected void AddHeader(string name, string value)
        {
            AssertUtils.NotEmpty(name, "name");
            headers[name] = value;
        }

        /// <summary>
        /// The type that a success body is read as.
        /// </summary>
        protected abstract Type GetResponseOkObjectType();

        /// <summary>
        /// Reads the error data from the body of an error reply.
        /// </summary>
        protected abstract object DeserializeResponseError(string responseString);

        /// <summary>
        /// Turns the success body, read as GetResponseOkObjectType, into the Succeeded arguments.
        /// </summary>
        protected abstract TSucceededArgs ProcessResponseOk(object response);

        /// <summary>
        /// The handling of error replies that no override took: 503 asks the failure handler to
        /// offer a resend, a body that is no API data is an invalid format, anything else an
        /// internal server error.
        /// </summary>
        protected virtual void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
        {
            HttpResponse response = errorHandleResult.Response;
            if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                OperationsFailureHandler.HandleServiceUnavailable(this);
            }
            else if (!OperationsFailureHandler.CanHandleResponseErrorData(response))
            {
                OperationsFailureHandler.HandleInvalidResponseDataFormat();
            }
            else
            {
                OperationsFailureHandler.HandleInternalServerError();
            }
        }

        private void HandleSuccess(HttpResponse response)
        {
            object responseObject = null;
            try
            {
                responseObject = Serializer.Deserialize(response.DataAsText, GetResponseOkObjectType());
            }
            catch (JsonException e)
            {
                Logger.LogWarning(string.Format("{0} can't read its response: {1}", GetType().Name, e.Message), NetworkingLogTag);
            }

            if (responseObject == null)
            {
                OperationsFailureHandler.HandleInvalidResponseDataFormat();
                return;
            }

            TSucceededArgs args = ProcessResponseOk(responseObject);
            Action<TSucceededArgs> handler = Succeeded;
            if (handler != null)
            {
                handler(args);
            }
        }

        private void HandleError(HttpResponse response)
        {
            object errorData = null;
            if (response.DataAsText.Length > 0 && OperationsFailureHandler.CanHandleResponseErrorData(response))
            {
                try
                {
                    errorData = DeserializeResponseError(response.DataAsText);
                }
                catch (JsonException e)
                {
                    Logger.LogWarning(string.Format("{0} can't read its error response: {1}", GetType().Name, e.Message), NetworkingLogTag);
                }
            }

            ProcessResponseError(new ResponseErrorHandleResult(response, errorData));
        }
    }
}
