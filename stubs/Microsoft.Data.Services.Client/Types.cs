// Stands in for Microsoft.Data.Services.Client (WCF Data Services 5.x client): option enums,
// operation parameters, responses, exceptions, descriptors and the request message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Data.OData;

namespace System.Data.Services.Client
{
    public enum MergeOption { AppendOnly = 0, OverwriteChanges = 1, PreserveChanges = 2, NoTracking = 3 }

    [Flags]
    public enum SaveChangesOptions { None = 0, Batch = 1, ContinueOnError = 2, ReplaceOnUpdate = 4, PatchOnUpdate = 8 }

    public enum DataServiceResponsePreference { None = 0, IncludeContent = 1, NoContent = 2 }

    [Flags]
    public enum EntityStates { Detached = 1, Unchanged = 2, Added = 4, Deleted = 8, Modified = 16 }

    public abstract class OperationParameter
    {
        protected OperationParameter(string name, object value)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("The operation parameter name must not be empty.", nameof(name));
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    /// <summary>A parameter sent in the request body of a service operation.</summary>
    public sealed class BodyOperationParameter : OperationParameter
    {
        public BodyOperationParameter(string name, object value) : base(name, value) { }
    }

    /// <summary>A parameter sent in the query string of a service operation.</summary>
    public sealed class UriOperationParameter : OperationParameter
    {
        public UriOperationParameter(string name, object value) : base(name, value) { }
    }

    public abstract class Descriptor
    {
        public EntityStates State { get; internal set; }
    }

    public sealed class EntityDescriptor : Descriptor
    {
        internal EntityDescriptor(object entity, string entitySetName)
        {
            Entity = entity;
            EntitySetName = entitySetName;
        }

        public object Entity { get; }
        public string EntitySetName { get; }
        public Uri EditLink { get; internal set; }
        public string Identity => EditLink?.AbsoluteUri;
    }

    public class OperationResponse
    {
        internal OperationResponse(IDictionary<string, string> headers, int statusCode)
        {
            Headers = headers ?? new Dictionary<string, string>();
            StatusCode = statusCode;
        }

        public IDictionary<string, string> Headers { get; }
        public int StatusCode { get; internal set; }
        public Exception Error { get; set; }
    }

    public sealed class ChangeOperationResponse : OperationResponse
    {
        internal ChangeOperationResponse(IDictionary<string, string> headers, int statusCode, Descriptor descriptor) : base(headers, statusCode)
        {
            Descriptor = descriptor;
        }

        public Descriptor Descriptor { get; }
    }

    public class QueryOperationResponse : OperationResponse, IEnumerable
    {
        internal readonly IList Items;

        internal QueryOperationResponse(IList items, int statusCode, Uri nextLink) : base(null, statusCode)
        {
            Items = items;
            NextLink = nextLink;
        }

        internal Uri NextLink { get; }
        /// <summary>
        /// Unlike the real client, which gives the count the service sent for $inlinecount and
        /// throws InvalidOperationException when no count was requested, this stub counts the
        /// entities held in this response.
        /// </summary>
        public virtual long TotalCount => Items.Count;

        public DataServiceQueryContinuation GetContinuation() => NextLink == null ? null : CreateContinuation();
        internal virtual DataServiceQueryContinuation CreateContinuation() => new DataServiceQueryContinuation(NextLink);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public sealed class QueryOperationResponse<T> : QueryOperationResponse, IEnumerable<T>
    {
        internal QueryOperationResponse(List<T> items, int statusCode, Uri nextLink) : base(items, statusCode, nextLink) { }

        public new DataServiceQueryContinuation<T> GetContinuation() => NextLink == null ? null : new DataServiceQueryContinuation<T>(NextLink);
        internal override DataServiceQueryContinuation CreateContinuation() => new DataServiceQueryContinuation<T>(NextLink);

        public new IEnumerator<T> GetEnumerator() => ((List<T>)Items).GetEnumerator();
    }

    public class DataServiceQueryContinuation
    {
        internal DataServiceQueryContinuation(Uri nextLinkUri) { NextLinkUri = nextLinkUri; }

        public Uri NextLinkUri { get; }
        public override string ToString() => NextLinkUri.ToString();
    }

    public sealed class DataServiceQueryContinuation<T> : DataServiceQueryContinuation
    {
        internal DataServiceQueryContinuation(Uri nextLinkUri) : base(nextLinkUri) { }
    }

    public sealed class DataServiceResponse : IEnumerable<OperationResponse>
    {
        private readonly List<OperationResponse> _responses;

        internal DataServiceResponse(List<OperationResponse> responses, bool isBatch)
        {
            _responses = responses;
            IsBatchResponse = isBatch;
        }

        public bool IsBatchResponse { get; }
        /// <summary>
        /// Unlike the real client, which reports the status and headers of the batch answer, this
        /// stub gives a fixed 202 for a batch and 0 otherwise, and BatchHeaders always stays empty.
        /// </summary>
        public int BatchStatusCode => IsBatchResponse ? 202 : 0;
        public IDictionary<string, string> BatchHeaders { get; } = new Dictionary<string, string>();

        public IEnumerator<OperationResponse> GetEnumerator() => _responses.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Thrown for an error answer of the service; the message is the answer's body.</summary>
    public sealed class DataServiceClientException : InvalidOperationException
    {
        public DataServiceClientException(string message) : this(message, null, 500) { }
        public DataServiceClientException(string message, int statusCode) : this(message, null, statusCode) { }
        public DataServiceClientException(string message, Exception innerException, int statusCode) : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public sealed class DataServiceQueryException : InvalidOperationException
    {
        public DataServiceQueryException(string message, Exception innerException, QueryOperationResponse response) : base(message, innerException)
        {
            Response = response;
        }

        public QueryOperationResponse Response { get; }
    }

    public sealed class DataServiceRequestException : InvalidOperationException
    {
        public DataServiceRequestException(string message, Exception innerException, DataServiceResponse response) : base(message, innerException)
        {
            Response = response;
        }

        public DataServiceResponse Response { get; }
    }

    public abstract class DataServiceClientRequestMessage : IODataRequestMessage
    {
        protected DataServiceClientRequestMessage(string actualMethod) { ActualMethod = actualMethod; }

        public string ActualMethod { get; }
        public abstract IEnumerable<KeyValuePair<string, string>> Headers { get; }
        public abstract Uri Url { get; set; }
        public abstract string Method { get; set; }
        public abstract ICredentials Credentials { get; set; }
        public abstract string GetHeader(string headerName);
        public abstract void SetHeader(string headerName, string headerValue);
        public abstract Stream GetStream();
    }

    /// <summary>The request message over an <see cref="System.Net.HttpWebRequest"/>.</summary>
    public class HttpWebRequestMessage : DataServiceClientRequestMessage
    {
        public HttpWebRequestMessage(HttpWebRequest request) : base(request.Method)
        {
            HttpWebRequest = request;
        }

        public HttpWebRequest HttpWebRequest { get; }

        public override IEnumerable<KeyValuePair<string, string>> Headers =>
            HttpWebRequest.Headers.AllKeys.Select(k => new KeyValuePair<string, string>(k, HttpWebRequest.Headers[k])).ToList();

        public override Uri Url
        {
            get => HttpWebRequest.RequestUri;
            set => throw new NotSupportedException("The request URI of a created request cannot change.");
        }

        public override string Method
        {
            get => HttpWebRequest.Method;
            set => HttpWebRequest.Method = value;
        }

        public override ICredentials Credentials
        {
            get => HttpWebRequest.Credentials;
            set => HttpWebRequest.Credentials = value;
        }

        public override string GetHeader(string headerName)
        {
            if (string.Equals(headerName, "Content-Type", StringComparison.OrdinalIgnoreCase)) return HttpWebRequest.ContentType;
            if (string.Equals(headerName, "Accept", StringComparison.OrdinalIgnoreCase)) return HttpWebRequest.Accept;
            return HttpWebRequest.Headers[headerName];
        }

        public override void SetHeader(string headerName, string headerValue)
        {
            if (string.Equals(headerName, "Content-Type", StringComparison.OrdinalIgnoreCase)) HttpWebRequest.ContentType = headerValue;
            else if (string.Equals(headerName, "Accept", StringComparison.OrdinalIgnoreCase)) HttpWebRequest.Accept = headerValue;
            else HttpWebRequest.Headers[headerName] = headerValue;
        }

        public override Stream GetStream() => HttpWebRequest.GetRequestStream();
    }

    public class SendingRequest2EventArgs : EventArgs
    {
        public SendingRequest2EventArgs(IODataRequestMessage requestMessage, Descriptor descriptor, bool isBatchPart)
        {
            RequestMessage = requestMessage;
            Descriptor = descriptor;
            IsBatchPart = isBatchPart;
        }

        public IODataRequestMessage RequestMessage { get; }
        public Descriptor Descriptor { get; }
        public bool IsBatchPart { get; }
    }

    /// <summary>The entity read from (or written to) the service, with the base URI of the service.</summary>
    public sealed class ReadingWritingEntityEventArgs : EventArgs
    {
        internal ReadingWritingEntityEventArgs(object entity, Uri baseUri)
        {
            Entity = entity;
            BaseUri = baseUri;
        }

        public object Entity { get; }
        public Uri BaseUri { get; }
    }
}
