using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;

namespace MetConnect.Storage
{
    /// <summary>Runs a LINQ query composed over a data service query.</summary>
    public static class DataServiceQueryExtensions
    {
        /// <summary>Sends the query; the result is the query's QueryOperationResponse.</summary>
        public static IEnumerable<T> Execute<T>(this IQueryable<T> query) => ((DataServiceQuery<T>)query).Execute();
    }
}
