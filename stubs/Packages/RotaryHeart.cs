// Stand-in for the RotaryHeart SerializableDictionary package: its dictionary base type.
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue> { }
}
