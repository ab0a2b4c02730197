// Stand-in for Prism's navigation parameters and IInitialize.
using System.Collections.Generic;

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        object this[string key] { get; }
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// A repeated key throws here, while Prism's parameters keep duplicates in a list.
        /// </summary>
        public void Add(string key, object value) => _values.Add(key, value);

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public object this[string key] => _values.TryGetValue(key, out var value) ? value : null;
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }
}
