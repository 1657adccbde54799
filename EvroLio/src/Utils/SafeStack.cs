/*
 * Wraps a Stack<T> so that Push, Pop and Peek each run inside one private lock and reach the stack
 * one caller at a time.
 */
using System.Collections;
using System.Collections.Generic;

namespace EvroLio.Utils
{
    public class SafeStack<T>
    {
        private readonly Stack<T> _stack;
        private readonly object _lock;

        public SafeStack()
        {
            _stack = new Stack<T>();
            _lock = new object();
        }

        public void Push(T obj)
        {
            lock (_lock)
            {
                _stack.Push(obj);
            }
        }

        public T Pop()
        {
            lock (_lock)
            {
                // Like Stack<T>.Pop, this throws InvalidOperationException when the stack is
                // empty.
                return _stack.Pop();
            }
        }

        public T Peek()
        {
            lock (_lock)
            {
                return _stack.Peek();
            }
        }

        public int Count => _stack.Count;

        public Stack<T> Get => _stack;

        public bool IsEmpty => _stack.Count == 0;
    }
}
