using RaldeNor;
using System.Xml;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Services.Client;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace RaldeNor
{

    /// <summary>
    /// This class provides extension methods to facilitate the consumption of the DrateNix.svc OData endpoint, which gives access to the DrateNix database.
    /// </summary>
    public static class Extensions
    {

        #region [Private Attributes]
        /// <summary>
        /// Marker for properties whose value should be expanded into separate call parameters by
        /// ToODataParametersList.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
        internal class ExpandToParametersAttribute : Attribute { }

        #endregion

        #region [Private Methods]

        /// <summary>
        /// Serializes a copy of the object instance to a list of OData-compatible parameters. The resulting parameters list can be fed to an <see cref="OdataResponse"/> instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="objectAsParameter">Whether the object should be treated as a single value parameter to the function/proc call.</param>
        /// <param name="parameterName">Name of the parameter if <paramref name="objectAsParameter"/> is <see cref="true"/>.</param>
        /// <returns>The <see cref="List{String, Object}"/> representation of the object.</returns>
        internal static List<(string, object)> ToODataParametersList<T>(this T obj, bool objectAsParameter = false, string parameterName = "Entity") where T : class
        {
            List<(string, object)> result = new List<(string, object)>();

            if (objectAsParameter)
            {
                // The whole object is passed as a single parameter, named "Entity" unless the
                // caller gives another name.
                result.Add((parameterName, obj));
            }
            else
            {
                // Properties come from the runtime type, not T, so derived-type properties are
                // included.
                foreach (PropertyInfo property in obj.GetType().GetProperties())
                {
                    if (property.CustomAttributes.Any(data => data.AttributeType == typeof(ExpandToParametersAttribute)))
                    {
                        // Properties marked with ExpandToParameters are flattened. Their own
                        // properties become top-level pairs instead of one nested value, and this
                        // repeats recursively for nested marked properties.
                        object expandedValue = property.GetValue(obj);
                        if (expandedValue != null)
                        {
                            List<(string, object)> expanded = expandedValue.ToODataParametersList(false);
                            result.AddRange(expanded);
                        }
                    }
                    else
                    {
                        // The property name is used as the parameter name as it stands, including
                        // null values, which callers may filter out later.
                        result.Add((property.Name, property.GetValue(obj)));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a new OData standard response if the model validation fails with details, or with an "OK" error code otherwise.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal static ODataStandartResponse ValidateModel<T>(this T obj) where T : class
        {
            ODataStandartResponse response = new ODataStandartResponse()
            {
                ErrorCode = "OK"
            };

            List<ValidationResult> results = new List<ValidationResult>();
            ValidationContext context = new ValidationContext(obj);

            // The true argument checks every annotation, not only Required. Only the object's own
            // properties are checked, not nested objects.
            if (!Validator.TryValidateObject(obj, context, results, true))
            {
                StringBuilder validationBuilder = new StringBuilder();

                foreach(var validation in results)
                {
                    validationBuilder.AppendLine(validation.ErrorMessage);
                }

                response.ErrorCode = "Validation";
                response.ErrorMessage = validationBuilder.ToString();
            }

            return response;
        }

        #endregion

        #region [Private Helper Methods]

        /// <summary>
        /// Returns the OData response object for the given Void-result asynchronous function call.
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="container"></param>
        /// <param name="entityName"></param>
        /// <param name="methodName"></param>
        /// <param name="model"></param>
        /// <param name="excludeNullParameters"></param>
        /// <param name="modelAsParameter"></param>
        /// <param name="additionalParameters"></param>
        /// <returns></returns>
        internal static async Task<ODataStandartResponse> CallOdataMethodWithVoidResultAsync<TModel>(this dratenixEntities container, string entityName, string methodName, TModel model, bool excludeNullParameters = false, bool modelAsParameter = false, params (string, object)[] additionalParameters) where TModel : class
        {
            // A null model is reported as a validation failure rather than thrown. For example,
            // entity "Device" and method "Add" produce the message about type "DeviceAddModel".
            if (model == null)
            {
                return new ODataStandartResponse()
                {
                    ErrorCode = "Validation",
                    ErrorMessage = string.Format("Data model with type \"{0}{1}Model\" is null.", entityName, methodName)
                };
            }

            // Parameters are built from the model before validation runs. Validation errors are
            // still returned before anything is sent.
            List<(string, object)> parameters = model.ToODataParametersList(modelAsParameter, "Entity");

            // Extra parameters are appended after the model's own, so both sets go to the service.
            foreach((string, object) additional in additionalParameters)
            {
                parameters.Add(additional);
            }

            // The filter runs after the extra parameters are appended, so null extras are dropped
            // as well as null model properties.
            if (excludeNullParameters)
            {
                parameters.RemoveAll(p => p.Item2 == null);
            }

            try
            {
                // A failed validation returns the "Validation" response directly, and the service
                // is never called.
                ODataStandartResponse modelValidation = model.ValidateModel();

                if(modelValidation.ErrorCode != "OK")
                {
                    return modelValidation;
                }

                return await container.CallFunctionWithVoidResultAsync(entityName, methodName, parameters);
            }
            catch (Exception ex)
            {
                return new ODataStandartResponse()
                {
                    ErrorCode = "Exception",
                    ErrorMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// Performs an asynchronous OData execution with an object to extract as parameters for a one-result function call.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="container"></param>
        /// <param name="entityName"></param>
        /// <param name="methodName"></param>
        /// <param name="httpMethod"></param>
        /// <param name="model"></param>
        /// <param name="excludeNullParameters"></param>
        /// <param name="modelAsParameter"></param>
        /// <param name="additionalParameters"></param>
        /// <returns></returns>
        internal static async Task<(ODataStandartResponse, TResult)> CallOdataMethodWithSingleResultAsync<TResult, TModel>(this dratenixEntities container, string entityName, string methodName, HttpMethod httpMethod, TModel model, bool excludeNullParameters = false, bool modelAsParameter = false, params (string, object)[] additionalParameters) where TModel : class
        {
            // Same null-model rule as the void variant, with default(TResult) as the value.
            if (model == null)
            {
                return (new ODataStandartResponse()
                {
                    ErrorCode = "Validation",
                    ErrorMessage = string.Format("Data model with type \"{0}{1}Model\" is null.", entityName, methodName)
                }, default(TResult));
            }

            List<(string, object)> parameters = model.ToODataParametersList(modelAsParameter, "Entity");

            foreach ((string, object) additional in additionalParameters)
            {
                parameters.Add(additional);
            }

            if (excludeNullParameters)
            {
                parameters.RemoveAll(p => p.Item2 == null);
            }

            try
            {
                ODataStandartResponse modelValidation = model.ValidateModel();

                if (modelValidation.ErrorCode != "OK")
                {
                    return (modelValidation, default(TResult));
                }

                TResult result = default;
                ODataStandartResponse response = new ODataStandartResponse();


                (response, result) = await container.CallFunctionWithSingleResultAsync<TResult>(entityName, methodName, httpMethod, parameters);

                return (response, result);
            }
            catch (Exception ex)
            {
                return (new ODataStandartResponse()
                {
                    ErrorCode = "Exception",
                    ErrorMessage = ex.Message
                }, default(TResult));
            }
        }

        /// <summary>
        /// Performs an asynchronous OData execution with an object to extract as parameters for a multiple-results function call.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="container"></param>
        /// <param name="entityName"></param>
        /// <param name="methodName"></param>
        /// <param name="httpMethod"></param>
        /// <param name="model"></param>
        /// <param name="excludeNullParameters"></param>
        /// <param name="modelAsParameter"></param>
        /// <param name="additionalParameters"></param>
        /// <returns></returns>
        internal static async Task<(ODataStandartResponse, IEnumerable<TResult>)> CallOdataMethodWithMultipleResultAsync<TResult, TModel>(this dratenixEntities container, string entityName, string methodName, HttpMethod httpMethod, TModel model = null, bool excludeNullParameters = false, bool modelAsParameter = false, params (string, object)[] additionalParameters) where TModel : class
        {
            // Same null-model rule, with a null collection. The default null for model therefore
            // always ends here.
            if (model == null)
            {
                return (new ODataStandartResponse()
                {
                    ErrorCode = "Validation",
                    ErrorMessage = string.Format("Data model with type \"{0}{1}Model\" is null.", entityName, methodName)
                }, null);
            }

            List<(string, object)> parameters = model.ToODataParametersList(modelAsParameter, "Entity");

            foreach ((string, object) additional in additionalParameters)
            {
                parameters.Add(additional);
            }

            if (excludeNullParameters)
            {
                parameters.RemoveAll(p => p.Item2 == null);
            }

            try
            {
                ODataStandartResponse modelValidation = model.ValidateModel();

                if (modelValidation.ErrorCode != "OK")
                {
                    return (modelValidation, null);
                }

                IEnumerable<TResult> result = null;
                ODataStandartResponse response = new ODataStandartResponse();

                (response, result) = await container.CallFunctionWithMultipleResultAsync<TResult>(entityName, methodName, httpMethod, parameters);

                return (response, result);
            }
            catch (Exception ex)
            {
                return (new ODataStandartResponse()
                {
                    ErrorCode = "Exception",
                    ErrorMessage = ex.Message
                }, null);
            }
        }

        #endregion

        #region [Private static Methods]

        /// <summary>
        /// Walks to the innermost exception and returns it. Because the parameter is passed by ref,
        /// the caller's variable is also left pointing at that innermost exception. A null input
        /// returns null without looping.
        /// </summary>
        internal static Exception GetInnerException(ref Exception exception)
        {
            if(exception == null)
                return null;

            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception;
        }

        /// <summary>
        /// Turns any failure from the data service into the uniform response. The innermost
        /// exception's message is expected to carry the service's XML error document, so that is
        /// what gets parsed. If parsing fails, or yields nothing, the code falls back to "-1" with
        /// the raw message.
        /// </summary>
        internal static ODataStandartResponse GetOdataStandartResponse(Exception ex)
        {
            ODataStandartResponse result = new ODataStandartResponse()
            {
                ErrorCode = "-1"
            };
            // Data Services clients usually wrap the server reply in outer exceptions, so only the
            // innermost message holds the XML body.
            Exception innerException = GetInnerException(ref ex);

            using (TextReader textReader = new StringReader(innerException.Message))
            {
                try
                {
                    // DTDs are refused and no resolver is set, so parsing the message never loads
                    // external entities or documents.
                    XmlReaderSettings readerSettings = new XmlReaderSettings()
                    {
                        DtdProcessing = DtdProcessing.Prohibit,
                        XmlResolver = null
                    };

                    using (XmlReader xmlReader = XmlReader.Create(textReader, readerSettings))
                    {
                        // Deserialization succeeds only when the root is an "error" element in the
                        // dataservices metadata namespace declared on ODataException. Plain-text
                        // messages throw here and land in the catch below.
                        ODataException exception = new XmlSerializer(typeof(ODataException)).Deserialize(xmlReader) as ODataException;

                        if (exception != null)
                        {
                            result.ErrorCode = exception.ErrorCode;
                            // If the document has no "message" element, this dereference throws.
                            // The catch then replaces the whole result with code "-1" and the raw
                            // text, discarding the code that was just copied.
                            result.ErrorMessage = exception.ErrorMessage.Value;
                        }
                        else
                        {
                            result.ErrorCode = "-1";
                            result.ErrorMessage = innerException.Message;
                        }
                    }
                }
                catch
                {
                    result.ErrorCode = "-1";
                    result.ErrorMessage = innerException.Message;
                }
            }

            return result;
        }

        #endregion

        #region [Data Services Extension Methods]

        /// <summary>
        /// Builds a GET query addressed as "entity/function". For example, "Device" and "List" give
        /// the relative path "Device/List".
        /// </summary>
        internal static DataServiceQuery<TResult> AddGetQueryFunction<TResult>(this dratenixEntities container, string entityName, string functionName)
        {
            return container.CreateQuery<TResult>(string.Format("{0}/{1}", entityName, functionName));
        }

        /// <summary>
        /// Unlike the GET path, this stores the target on the container itself. The name stays
        /// there until one of the Execute*Async methods resets it with InitProperties. The expected
        /// order is therefore AddQueryFunction, then AddQueryOptions, then an execute call.
        /// </summary>
        internal static dratenixEntities AddQueryFunction(this dratenixEntities container, string entityName, string functionName)
        {
            container.ProcedureName = string.Format("{0}/{1}", entityName, functionName);

            return container;
        }

        internal static DataServiceQuery<TResult> AddGetQueryOptions<TResult>(this DataServiceQuery<TResult> query, params (string, object)[] options)
        {
            foreach((string, object) option in options)
            {
                string key = option.Item1;
                object value = option.Item2;

                if (value is string || value is Guid)
                {
                    // Strings and Guids become quoted literals with embedded single quotes
                    // doubled. For example, O'Brien becomes 'O''Brien', and a Guid becomes
                    // 'xxxxxxxx-...'. A null value fails both type tests, so it takes the else
                    // branch and is passed through unquoted.
                    query = query.AddQueryOption(key, value != null ? string.Format("'{0}'", value.ToString().Replace("'", "''")) : null); // no need to add the backquote if the value is null.
                }
                else
                {
                    // Other values are handed to AddQueryOption as they are, leaving their
                    // formatting to the client library.
                    query = query.AddQueryOption(key, value);
                }
            }

            return query;
        }

        internal static DataServiceQuery<TResult> AddGetQueryOptions<TResult>(this DataServiceQuery<TResult> query, IEnumerable<(string, object)> options)
        {
            foreach ((string, object) option in options)
            {
                string key = option.Item1;
                object value = option.Item2;

                if (value is string || value is Guid)
                {
                    query = query.AddQueryOption(key, value != null ? string.Format("'{0}'", value.ToString().Replace("'", "''")) : null); // no need to add the backquote if the value is null.
                }
                else
                {
                    query = query.AddQueryOption(key, value);
                }
            }

            return query;
        }

        internal static DataServiceQuery<TResult> AddGetQueryOptions<TResult>(this DataServiceQuery<TResult> query, Dictionary<string, object> options)
        {
            foreach (KeyValuePair<string, object> option in options)
            {
                object value = option.Value;

                if (value is string || value is Guid)
                {
                    query = query.AddQueryOption(option.Key, option.Value != null ? string.Format("'{0}'", option.Value.ToString().Replace("'", "''")) : null); // no need to add the backquote if the value is null.
                }
                else
                {
                    query = query.AddQueryOption(option.Key, option.Value);
                }
            }

            return query;
        }

        /// <summary>
        /// Parameters accumulate on the container's OperationParameters and are sent as body
        /// parameters. They are cleared only by InitProperties in the execute methods' finally
        /// blocks.
        /// </summary>
        internal static dratenixEntities AddQueryOptions(this dratenixEntities container, params (string, object)[] options)
        {
            foreach ((string, object) option in options)
            {
                string name = option.Item1;
                object value = option.Item2;

                container.OperationParameters.Add(new BodyOperationParameter(name, value));
            }

            return container;
        }

        internal static dratenixEntities AddQueryOptions(this dratenixEntities container, IEnumerable<(string, object)> options)
        {
            foreach ((string, object) option in options)
            {
                string name = option.Item1;
                object value = option.Item2;

                container.OperationParameters.Add(new BodyOperationParameter(name, value));
            }

            return container;
        }

        internal static dratenixEntities AddQueryOptions(this dratenixEntities container, Dictionary<string, object> options)
        {
            foreach (KeyValuePair<string, object> option in options)
            {
                container.OperationParameters.Add(new BodyOperationParameter(option.Key, option.Value));
            }

            return container;
        }

        /// <summary>
        /// GET execution path. Errors are converted to the uniform response and the result is null.
        /// On success the response is a fresh default instance.
        /// </summary>
        internal static async Task<(ODataStandartResponse, IEnumerable<TResult>)> ExecuteAsync<TResult>(this DataServiceQuery<TResult> query)
        {
            ODataStandartResponse response = new ODataStandartResponse();

            try
            {
                // Bridges the library's Begin/End pair into a Task. Exceptions from EndExecute
                // surface at the await and are caught below.
                IEnumerable<TResult> results = await Task.Factory.FromAsync(query.BeginExecute(null, null), (queryAsyncResult) => query.EndExecute(queryAsyncResult));

                return (response, results);
            }
            catch (Exception ex)
            {
                return (GetOdataStandartResponse(ex), null);
            }
        }

        internal static async Task<(ODataStandartResponse, IEnumerable<TResult>)> ExecuteWithMultipleResultAsync<TResult>(this dratenixEntities container, HttpMethod httpMethod)
        {
            ODataStandartResponse response = new ODataStandartResponse();

            try
            {
                Uri fullUri = new Uri($"{container.BaseUri}/{container.ProcedureName}");

                // Parameters go to BeginExecute only when there are any; otherwise the overload
                // without them is used.
                if (container.OperationParameters.Count > 0)
                {
                    // The false argument requests a collection result. The single-result variant
                    // passes true instead.
                    IEnumerable<TResult> results = await Task.Factory.FromAsync(container.BeginExecute<TResult>(fullUri, null, null, httpMethod.ToString(), false, container.OperationParameters.ToArray()), (queryAsyncResult) => container.EndExecute<TResult>(queryAsyncResult));

                    return (response, results);
                }
                else
                {
                    IEnumerable<TResult> results = await Task.Factory.FromAsync(container.BeginExecute<TResult>(fullUri, null, null, httpMethod.ToString(), false), (queryAsyncResult) => container.EndExecute<TResult>(queryAsyncResult));

                    return (response, results);
                }
            }
            catch (Exception ex)
            {
                return (GetOdataStandartResponse(ex), null);
            }
            finally
            {
                // The container is reset on success and on failure alike, so parameters from this
                // call never leak into the next one made through the same container.
                container.InitProperties();
            }
        }

        internal static async Task<(ODataStandartResponse, TResult)> ExecuteWithSingleResultAsync<TResult>(this dratenixEntities container, HttpMethod httpMethod)
        {
            ODataStandartResponse response = new ODataStandartResponse();

            try
            {
                Uri fullUri = new Uri($"{container.BaseUri}/{container.ProcedureName}");

                if (container.OperationParameters.Count > 0)
                {
                    // Passes true for a single-result operation, then takes only the first
                    // element, or default when the result is empty.
                    IEnumerable<TResult> results = await Task.Factory.FromAsync(container.BeginExecute<TResult>(fullUri, null, null, httpMethod.ToString(), true, container.OperationParameters.ToArray()), (queryAsyncResult) => container.EndExecute<TResult>(queryAsyncResult));

                    return (response, results.FirstOrDefault());
                }
                else
                {
                    IEnumerable<TResult> results = await Task.Factory.FromAsync(container.BeginExecute<TResult>(fullUri, null, null, httpMethod.ToString(), true), (queryAsyncResult) => container.EndExecute<TResult>(queryAsyncResult));

                    return (response, results.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                return (GetOdataStandartResponse(ex), default);
            }
            finally
            {
                container.InitProperties();
            }
        }

        internal static async Task<ODataStandartResponse> ExecuteWithVoidResultAsync(this dratenixEntities container)
        {
            ODataStandartResponse response = new ODataStandartResponse();

            try
            {
                Uri fullUri = new Uri($"{container.BaseUri}/{container.ProcedureName}");

                if (container.OperationParameters.Count > 0)
                {
                    // Void calls are always sent as POST, whatever verb the caller might use
                    // elsewhere.
                    await Task.Factory.FromAsync(container.BeginExecute(fullUri, null, null, nameof(HttpMethod.POST), container.OperationParameters.ToArray()), (queryAsyncResult) => container.EndExecute(queryAsyncResult));

                    return response;
                }
                else
                {
                    await Task.Factory.FromAsync(container.BeginExecute(fullUri, null, null, nameof(HttpMethod.POST)), (queryAsyncResult) => container.EndExecute(queryAsyncResult));

                    return response;
                }
            }
            catch (Exception ex)
            {
                return (GetOdataStandartResponse(ex));
            }
            finally
            {
                container.InitProperties();
            }
        }

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Calls the <see cref="dratenixEntities"/> instance's.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static async Task<(ODataStandartResponse, DataServiceResponse)> SaveChangesAsync(this dratenixEntities container, SaveChangesOptions options)
        {
            ODataStandartResponse response = new ODataStandartResponse();

            try
            {
                // Saves pending tracked changes with the given options. On failure the
                // DataServiceResponse is null and the error is described by the returned response.
                DataServiceResponse results = await Task.Factory.FromAsync(container.BeginSaveChanges(options, null, null), (queryAsyncResult) => container.EndSaveChanges(queryAsyncResult));

                return (response, results);
            }
            catch (Exception ex)
            {
                return (GetOdataStandartResponse(ex), null);
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and discards the return value.
        /// </summary>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>The OData response.</returns>
        public static async Task<ODataStandartResponse> CallFunctionWithVoidResultAsync(this dratenixEntities container, string entityName, string functionName, params (string, object)[] options) => await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithVoidResultAsync();

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and discards the return value.
        /// </summary>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>The OData response.</returns>
        public static async Task<ODataStandartResponse> CallFunctionWithVoidResultAsync(this dratenixEntities container, string entityName, string functionName, IEnumerable<(string, object)> options) => await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithVoidResultAsync();

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and discards the return value.
        /// </summary>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs to by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>The OData response.</returns>
        public static async Task<ODataStandartResponse> CallFunctionWithVoidResultAsync(this dratenixEntities container, string entityName, string functionName, Dictionary<string, object> options) => await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithVoidResultAsync();

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return value typed-as <typeparamref name="TResult"/> in a single instance.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected return value from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and function return value.</returns>
        public static async Task<(ODataStandartResponse, TResult)> CallFunctionWithSingleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, params (string, object)[] options)
        {
            // Only POST and GET are routed. POST calls the operation with body parameters, and GET
            // builds a query with URL options.
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithSingleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                // Only the first element is kept. A null result, from the error path, yields
                // default(TResult).
                return (response, result == null ? default(TResult) : result.FirstOrDefault());
            }
            else
            {
                // Any other verb returns a fresh response with no error set and a default value,
                // without contacting the service.
                return (new ODataStandartResponse(), default(TResult));
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return value typed-as <typeparamref name="TResult"/> in a single instance.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected return value from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and function return value.</returns>
        public static async Task<(ODataStandartResponse, TResult)> CallFunctionWithSingleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, IEnumerable<(string, object)> options)
        {
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithSingleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                return (response, result == null ? default(TResult) : result.FirstOrDefault());
            }
            else
            {
                return (new ODataStandartResponse(), default(TResult));
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return value typed-as <typeparamref name="TResult"/> in a single instance.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected return value from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs to by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and function return value.</returns>
        public static async Task<(ODataStandartResponse, TResult)> CallFunctionWithSingleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, Dictionary<string, object> options)
        {
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithSingleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                return (response, result == null ? default(TResult) : result.FirstOrDefault());
            }
            else
            {
                return (new ODataStandartResponse(), default(TResult));
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return values typed-as <typeparamref name="TResult"/> in a collection.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected list of return values from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and an <see cref="IEnumerable{T}"/> of the function call result.</returns>
        public static async Task<(ODataStandartResponse, IEnumerable<TResult>)> CallFunctionWithMultipleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, params (string, object)[] options)
        {
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithMultipleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                return (response, result);
            }
            else
            {
                // Any other verb returns a fresh response and a null collection without calling
                // the service.
                return (new ODataStandartResponse(), null);
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return values typed-as <typeparamref name="TResult"/> in a collection.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected list of return values from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and an <see cref="IEnumerable{T}"/> of the function call result.</returns>
        public static async Task<(ODataStandartResponse, IEnumerable<TResult>)> CallFunctionWithMultipleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, IEnumerable<(string, object)> options)
        {
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithMultipleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                return (response, result);
            }
            else
            {
                return (new ODataStandartResponse(), null);
            }
        }

        /// <summary>
        /// Calls a function asynchronously on the OData endpoint with given options as parameters and wraps the return values typed-as <typeparamref name="TResult"/> in a collection.
        /// </summary>
        /// <typeparam name="TResult">The type of the expected list of return values from the function call.</typeparam>
        /// <param name="container">The OData container.</param>
        /// <param name="entityName">The name of the entity the function belongs by appropriate convention.</param>
        /// <param name="functionName">The name of the function to be called.</param>
        /// <param name="httpMethod">The kind of controller endpoint to be accessed.</param>
        /// <param name="options">The list of optional parameters of the function to be called.</param>
        /// <returns>A <see cref="ValueTuple"/> of the OData response and an <see cref="IEnumerable{T}"/> of the function call result.</returns>
        public static async Task<(ODataStandartResponse, IEnumerable<TResult>)> CallFunctionWithMultipleResultAsync<TResult>(this dratenixEntities container, string entityName, string functionName, HttpMethod httpMethod, Dictionary<string, object> options)
        {
            if (httpMethod == HttpMethod.POST)
            {
                var (response, result) = await container.AddQueryFunction(entityName, functionName).AddQueryOptions(options).ExecuteWithMultipleResultAsync<TResult>(httpMethod);

                return (response, result);
            }
            else if (httpMethod == HttpMethod.GET)
            {
                var (response, result) = await container.AddGetQueryFunction<TResult>(entityName, functionName).AddGetQueryOptions(options).ExecuteAsync();

                return (response, result);
            }
            else
            {
                return (new ODataStandartResponse(), null);
            }
        }

        /// <summary>
        /// Represents an OData internal exception.
        /// </summary>
        [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata")]
        [XmlRoot(ElementName = "error", Namespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata", IsNullable = false)]
        public class ODataException
        {
            [XmlElement("code")]
            public string ErrorCode { get; set; }
            [XmlElement("message")]
            public ODataErrorMessage ErrorMessage { get; set; }
            [XmlElement("innererror")]
            public ODataInternalException InnerException { get; set; }
        }

        /// <summary>
        /// Represents an OData error message info.
        /// </summary>
        [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata")]
        public class ODataErrorMessage
        {
            /// <summary>
            /// Maps the qualified xml:lang attribute of the message element.
            /// </summary>
            [XmlAttribute(AttributeName = "lang", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
            public string Language { get; set; }
            /// <summary>
            /// Holds the message text itself, which is copied into the uniform response.
            /// </summary>
            [XmlText]
            public string Value { get; set; }
        }

        /// <summary>
        /// Represents an OData inner exception.
        /// </summary>
        [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata")]
        public class ODataInternalException
        {
            [XmlElement("message")]
            public string Message { get; set; }
            [XmlElement("type")]
            public string Type { get; set; }
            [XmlElement("stacktrace")]
            public string StackTrace { get; set; }
            /// <summary>
            /// The inner-error structure can nest through this element to any depth.
            /// </summary>
            [XmlElement("internalexception")]
            public ODataInternalException InternalException { get; set; }
        }

        #endregion
    }
}
