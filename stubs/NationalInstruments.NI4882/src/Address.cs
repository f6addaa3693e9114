// Stands in for NI-488.2's Address and AddressCollection (a GPIB primary/secondary address pair).
using System.Collections;
using System.Collections.Generic;

namespace NationalInstruments.NI4882
{
    public class Address
    {
        public Address(byte primaryAddress) : this(primaryAddress, 0) { }

        public Address(byte primaryAddress, byte secondaryAddress)
        {
            PrimaryAddress = primaryAddress;
            SecondaryAddress = secondaryAddress;
        }

        public byte PrimaryAddress { get; set; }
        public byte SecondaryAddress { get; set; }

        public override string ToString() => $"{PrimaryAddress}:{SecondaryAddress}";
    }

    public class AddressCollection : IEnumerable
    {
        private readonly List<Address> _items = new List<Address>();
        public void Add(Address address) => _items.Add(address);
        public int Count => _items.Count;
        public Address this[int index] => _items[index];
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
