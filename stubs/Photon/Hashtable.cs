// Stand-in for the Photon client library's Hashtable (not the real library): a dictionary whose indexer gives null for a missing key.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }

        // Merges the entries of other into this table; a null value removes the key, as Photon does for properties.
        internal void Merge(Hashtable other)
        {
            if (other == null) return;
            foreach (var pair in other)
            {
                if (pair.Value == null) Remove(pair.Key);
                else base[pair.Key] = pair.Value;
            }
        }

        internal Hashtable Copy()
        {
            var copy = new Hashtable();
            copy.Merge(this);
            return copy;
        }
    }
}
