/*
 * A lazily filled cache from key to value, where a missing value is built by the creator delegate.
 * Reads take no lock. Writes, under a lock, copy the dictionary, add the entry and then swap the
 * reference, so a reader never sees a dictionary that is being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;
        private readonly object _lock = new object();

        /// <summary>
        /// Passing a null creator throws ArgumentNullException.
        /// </summary>
        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads can build a value for the same
            // key; only the first one stored is kept and returned to both.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    TValue existingValue;
                    if (_store.TryGetValue(key, out existingValue))
                    {
                        return existingValue;
                    }

                    // The existing dictionary is copied rather than changed in place, because
                    // readers in Get may be using it at the same time without the lock.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;
                    _store = newStore;
                }

                return value;
            }
        }
    }
}
