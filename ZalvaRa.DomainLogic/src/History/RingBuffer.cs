using System.Collections.Generic;

namespace ZalvaRa.DomainLogic.History
{
    /// <summary>
    /// A stack of bounded size: pushing onto a full buffer drops the oldest item. Items[0] is the
    /// oldest.
    /// </summary>
    public class RingBuffer<T>
    {
        private readonly int capacity;

        public RingBuffer(int capacity)
        {
            this.capacity = capacity;
            Items = new List<T>(capacity);
        }

        public List<T> Items { get; private set; }

        public int Count
        {
            get { return Items.Count; }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Push(T item)
        {
            if (Items.Count == capacity)
                Items.RemoveAt(0);
            Items.Add(item);
        }

        public T Pop()
        {
            T item = Peek();
            Items.RemoveAt(Items.Count - 1);
            return item;
        }

        public T Peek()
        {
            return Items[Items.Count - 1];
        }
    }
}
