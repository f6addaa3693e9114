// Stands in for Microsoft.Data.Services.Client (WCF Data Services 5.x client): the LINQ query over
// an entity set. The set (with its query options and $expand) is fetched from the service and the
// LINQ operators are then run on the fetched entities; only the entities of the result are merged
// into the context, so tracked entities that the query leaves out keep their pending changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Services.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace System.Data.Services.Client
{
    public abstract class DataServiceRequest
    {
        public abstract Type ElementType { get; }
        public abstract Uri RequestUri { get; }
        public override string ToString() => RequestUri?.ToString();
    }

    public abstract class DataServiceQuery : DataServiceRequest, IQueryable
    {
        public abstract Expression Expression { get; }
        public abstract IQueryProvider Provider { get; }

        public IEnumerable Execute() => ExecuteCore();

        public IAsyncResult BeginExecute(AsyncCallback callback, object state) =>
            AsyncHelper.Begin(() => (IEnumerable)ExecuteCore(), callback, state);

        public IEnumerable EndExecute(IAsyncResult asyncResult) => AsyncHelper.End<IEnumerable>(asyncResult);

        internal abstract QueryOperationResponse ExecuteCore();
        internal abstract bool IsRootQuery { get; }
        internal abstract List<KeyValuePair<string, string>> QueryOptions { get; }
        internal abstract string QuerySetName { get; }
        IEnumerator IEnumerable.GetEnumerator() => ExecuteCore().GetEnumerator();
    }

    public class DataServiceQuery<TElement> : DataServiceQuery, IOrderedQueryable<TElement>
    {
        private readonly DataServiceContext _context;
        private readonly Expression _expression;
        private readonly DataServiceQueryProvider _provider;

        /// <summary>The entity set (or "Entity/Function" path) of a root query; null for a composed one.</summary>
        internal readonly string SetName;
        internal readonly List<KeyValuePair<string, string>> Options;
        internal readonly List<string> Expands;

        internal DataServiceQuery(DataServiceContext context, string setName,
            List<KeyValuePair<string, string>> options = null, List<string> expands = null)
        {
            _context = context;
            SetName = setName;
            Options = options ?? new List<KeyValuePair<string, string>>();
            Expands = expands ?? new List<string>();
            _expression = Expression.Constant(this);
            _provider = new DataServiceQueryProvider(context);
        }

        internal DataServiceQuery(DataServiceContext context, Expression expression,
            List<KeyValuePair<string, string>> options, List<string> expands)
        {
            _context = context;
            _expression = expression;
            Options = options ?? new List<KeyValuePair<string, string>>();
            Expands = expands ?? new List<string>();
            _provider = new DataServiceQueryProvider(context);
        }

        internal bool IsRoot => SetName != null;
        internal override bool IsRootQuery => IsRoot;
        internal override List<KeyValuePair<string, string>> QueryOptions => Options;
        internal override string QuerySetName => SetName;
        internal DataServiceContext Context => _context;

        public override Type ElementType => typeof(TElement);
        public override Expression Expression => _expression;
        public override IQueryProvider Provider => _provider;

        /// <summary>
        /// Unlike the real client, whose request URI encodes the LINQ operators of a composed query
        /// (such as $filter, $orderby or $top), this stub builds the URI only from the root set
        /// name, the root's options, this query's options and the expands. The operators of a
        /// composed query therefore do not appear in RequestUri or ToString.
        /// </summary>
        public override Uri RequestUri
        {
            get
            {
                var root = IsRoot ? this : DataServiceQueryProvider.FindRoots(_expression).FirstOrDefault();
                var options = IsRoot || root == null ? Options : root.QueryOptions.Concat(Options);
                return _context.BuildUri(root?.QuerySetName ?? string.Empty, options, Expands);
            }
        }

        /// <summary>Adds a custom query option (name=value) to the request URI.</summary>
        public DataServiceQuery<TElement> AddQueryOption(string name, object value)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (value == null) throw new ArgumentNullException(nameof(value));
            var options = new List<KeyValuePair<string, string>>(Options)
            {
                new KeyValuePair<string, string>(name, DataServiceContext.FormatOptionValue(value))
            };
            return IsRoot
                ? new DataServiceQuery<TElement>(_context, SetName, options, new List<string>(Expands))
                : new DataServiceQuery<TElement>(_context, _expression, options, new List<string>(Expands));
        }

        /// <summary>Asks the service to send the related entities of the given navigation path along.</summary>
        public DataServiceQuery<TElement> Expand(string path)
        {
            var expands = new List<string>(Expands) { path };
            return IsRoot
                ? new DataServiceQuery<TElement>(_context, SetName, new List<KeyValuePair<string, string>>(Options), expands)
                : new DataServiceQuery<TElement>(_context, _expression, new List<KeyValuePair<string, string>>(Options), expands);
        }

        /// <summary>
        /// Unlike the real client, which would expand the path A/B for p =&gt; p.A.B, this stub
        /// keeps only the last member name of the lambda body and so expands just B. A body that is
        /// not a member access throws InvalidCastException here.
        /// </summary>
        public DataServiceQuery<TElement> Expand<TTarget>(Expression<Func<TElement, TTarget>> navigationPropertyAccessor) =>
            Expand(((MemberExpression)navigationPropertyAccessor.Body).Member.Name);

        public new IEnumerable<TElement> Execute() => (QueryOperationResponse<TElement>)ExecuteCore();

        public new IAsyncResult BeginExecute(AsyncCallback callback, object state) =>
            AsyncHelper.Begin(() => (IEnumerable<TElement>)ExecuteCore(), callback, state);

        public new IEnumerable<TElement> EndExecute(IAsyncResult asyncResult) => AsyncHelper.End<IEnumerable<TElement>>(asyncResult);

        public IEnumerator<TElement> GetEnumerator() => ((QueryOperationResponse<TElement>)ExecuteCore()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override QueryOperationResponse ExecuteCore()
        {
            if (IsRoot)
            {
                var (items, next) = _context.FetchSet<TElement>(SetName, Options, Expands);
                // Unlike the real client, which reports the status and headers of the service's
                // answer, this stub always sets a status of 200 and leaves the response headers
                // empty.
                return new QueryOperationResponse<TElement>(items, 200, next);
            }

            var result = ((IEnumerable<TElement>)_provider.Evaluate<object>(_expression, Options, Expands)).ToList();
            // A composed query gets no next link, so GetContinuation gives null here. The real
            // client would get a continuation from the service's paging.
            return new QueryOperationResponse<TElement>(result, 200, null);
        }

    }

    internal sealed class DataServiceQueryProvider : IQueryProvider
    {
        private readonly DataServiceContext _context;

        public DataServiceQueryProvider(DataServiceContext context) { _context = context; }

        public IQueryable CreateQuery(Expression expression)
        {
            Type elementType = GetElementType(expression.Type);
            return (IQueryable)Activator.CreateInstance(typeof(DataServiceQuery<>).MakeGenericType(elementType),
                BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { _context, expression, null, null }, null);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) =>
            new DataServiceQuery<TElement>(_context, expression, null, null);

        public object Execute(Expression expression) => Evaluate<object>(expression, null, null);

        public TResult Execute<TResult>(Expression expression) => Evaluate<TResult>(expression, null, null);

        /// <summary>
        /// Fetches every root set of the expression, runs the expression on the fetched entities and
        /// merges the entities of the result into the context.
        /// </summary>
        internal TResult Evaluate<TResult>(Expression expression, List<KeyValuePair<string, string>> extraOptions, List<string> extraExpands)
        {
            var replacer = new RootReplacer(_context, extraOptions, extraExpands);
            var rewritten = replacer.Visit(expression);
            IQueryProvider linq = new EnumerableQuery<object>(new object[0]);
            if (!typeof(IQueryable).IsAssignableFrom(rewritten.Type))
                return (TResult)replacer.Merge(linq.Execute(rewritten));
            var merged = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GetElementType(rewritten.Type)));
            foreach (var item in linq.CreateQuery(rewritten)) merged.Add(replacer.Merge(item));
            return (TResult)(object)merged.AsQueryable();
        }

        internal static IEnumerable<DataServiceQuery> FindRoots(Expression expression)
        {
            var finder = new RootFinder();
            finder.Visit(expression);
            return finder.Roots;
        }

        internal static Type GetElementType(Type seqType)
        {
            if (seqType.IsGenericType && seqType.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return seqType.GetGenericArguments()[0];
            var ienum = seqType.GetInterfaces().Concat(new[] { seqType })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return ienum == null ? seqType : ienum.GetGenericArguments()[0];
        }

        private sealed class RootFinder : ExpressionVisitor
        {
            public readonly List<DataServiceQuery> Roots = new List<DataServiceQuery>();

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (node.Value is DataServiceQuery q && IsRootQuery(q)) Roots.Add(q);
                return node;
            }
        }

        private static bool IsRootQuery(DataServiceQuery q) => q.IsRootQuery;

        /// <summary>Replaces each root query with the list of entities fetched for it.</summary>
        private sealed class RootReplacer : ExpressionVisitor
        {
            private readonly DataServiceContext _context;
            private readonly List<KeyValuePair<string, string>> _extraOptions;
            private readonly List<string> _extraExpands;
            private readonly Dictionary<object, Func<object>> _unmerged = new Dictionary<object, Func<object>>(new DataServiceContext.ReferenceComparer());
            private Expression _whole;

            public RootReplacer(DataServiceContext context, List<KeyValuePair<string, string>> extraOptions, List<string> extraExpands)
            {
                _context = context;
                _extraOptions = extraOptions;
                _extraExpands = extraExpands;
            }

            /// <summary>The context's entity for one that a set read, merged now (it is in the result).</summary>
            public object Merge(object item) => item != null && _unmerged.TryGetValue(item, out var merge) ? merge() : item;

            public override Expression Visit(Expression node)
            {
                if (_whole == null) _whole = node;
                return base.Visit(node);
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (!(node.Value is DataServiceQuery q) || !IsRootQuery(q)) return node;
                var method = typeof(RootReplacer).GetMethod(nameof(Fetch), BindingFlags.NonPublic | BindingFlags.Instance)
                    .MakeGenericMethod(q.ElementType);
                return (Expression)method.Invoke(this, new object[] { q });
            }

            private Expression Fetch<T>(DataServiceQuery<T> root)
            {
                var options = new List<KeyValuePair<string, string>>(root.Options);
                if (_extraOptions != null) options.AddRange(_extraOptions);
                var expands = new List<string>(root.Expands);
                if (_extraExpands != null) expands.AddRange(_extraExpands);
                expands.AddRange(NavigationFinder.Find(_whole, typeof(T)));
                var (items, _) = _context.FetchSet<T>(root.SetName, options, expands.Distinct().ToList(), _unmerged);
                return Expression.Constant(items.AsQueryable(), typeof(IQueryable<T>));
            }
        }

        /// <summary>Finds the navigation properties of the element type that the expression reads.</summary>
        private sealed class NavigationFinder : ExpressionVisitor
        {
            private readonly Type _elementType;
            private readonly HashSet<string> _names = new HashSet<string>();

            private NavigationFinder(Type elementType) { _elementType = elementType; }

            public static IEnumerable<string> Find(Expression expression, Type elementType)
            {
                var finder = new NavigationFinder(elementType);
                finder.Visit(expression);
                return finder._names;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                if (node.Expression != null && node.Expression.Type == _elementType && node.Member is PropertyInfo p
                    && DataServiceContext.IsNavigationProperty(p))
                {
                    _names.Add(p.Name);
                }
                return base.VisitMember(node);
            }
        }
    }

    internal static class AsyncHelper
    {
        public static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => work(), state, default, TaskCreationOptions.None, TaskScheduler.Default);
            if (callback != null) task.ContinueWith(t => callback(t), TaskScheduler.Default);
            return task;
        }

        public static T End<T>(IAsyncResult asyncResult)
        {
            var task = asyncResult as Task<T>;
            if (task == null)
            {
                // A task of a derived result type (e.g. QueryOperationResponse<T> for IEnumerable<T>).
                var t = (Task)asyncResult;
                t.Wait(); // rethrows as AggregateException; unwrap below
                return (T)t.GetType().GetProperty("Result").GetValue(t);
            }
            try { return task.GetAwaiter().GetResult(); }
            catch (AggregateException ex) when (ex.InnerException != null) { throw ex.InnerException; }
        }
    }
}
