namespace MetCalOptions.Helpers
{
    /// <summary>An entry of an options combo box: the text shown and the value stored.</summary>
    public class OptionNamesValues<T>
    {
        public string Name { get; set; }

        public T Value { get; set; }

        public override string ToString() => Name;
    }
}
