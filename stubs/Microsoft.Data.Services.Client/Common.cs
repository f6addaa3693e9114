// Stands in for Microsoft.Data.Services.Client (WCF Data Services 5.x client): the attributes of
// System.Data.Services.Common that mark the key and the entity set of a generated entity class.
using System;
using System.Collections.ObjectModel;

namespace System.Data.Services.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DataServiceKeyAttribute : Attribute
    {
        public DataServiceKeyAttribute(string keyName) : this(new[] { keyName }) { }

        public DataServiceKeyAttribute(params string[] keyNames)
        {
            KeyNames = new ReadOnlyCollection<string>(keyNames);
        }

        public ReadOnlyCollection<string> KeyNames { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class EntitySetAttribute : Attribute
    {
        public EntitySetAttribute(string entitySet) { EntitySet = entitySet; }

        public string EntitySet { get; }
    }
}
