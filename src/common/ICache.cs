/*
 * A string-keyed cache contract that stores any object, reads it back typed and tests whether a
 * key is present.
 */
using System;

namespace torsaTo.common
{
    public interface ICache
    {
        void set(String key, Object value);
        T get<T>(String key);
        bool has(String key);
    }
}
