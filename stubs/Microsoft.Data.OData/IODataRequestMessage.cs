// Stands in for Microsoft.Data.OData's IODataRequestMessage (WCF Data Services 5.x): the request
// message that a data service client hands to its SendingRequest2 handlers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Data.OData
{
    public interface IODataRequestMessage
    {
        IEnumerable<KeyValuePair<string, string>> Headers { get; }
        Uri Url { get; set; }
        string Method { get; set; }
        string GetHeader(string headerName);
        void SetHeader(string headerName, string headerValue);
        Stream GetStream();
    }
}
