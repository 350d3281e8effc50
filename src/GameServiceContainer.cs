/*
 * Type-keyed service registry holding one instance per static type argument T, so Add<IFoo> and
 * Get<Foo> use different keys.
 */
using System;
using System.Collections.Generic;

namespace QNA
{
    public class GameServiceContainer
    {
        public void Add<T>(T service)
        {
            // Adding the same T twice throws, as does Get for an unregistered T.
            dic_.Add(typeof(T), service);
        }

        public T Get<T>()
        {
            return (T)dic_[typeof(T)];
        }

        public bool Remove<T>()
        {
            return dic_.Remove(typeof(T));
        }

        private Dictionary<Type, object> dic_ = new Dictionary<Type, object>();
    }
}
