using System.Collections.Generic;

// The request queue that APIManager's worker thread drains: a plain queue whose members lock on the queue itself
// (the same object APIManager locks and waits on).
public class ConcurrentQueue<T>
{
    private Queue<T> queue = new Queue<T>();

    public int Count
    {
        get
        {
            lock (this)
            {
                return queue.Count;
            }
        }
    }

    public void Enqueue(T item)
    {
        lock (this)
        {
            queue.Enqueue(item);
        }
    }

    public T Dequeue()
    {
        lock (this)
        {
            return queue.Dequeue();
        }
    }
}
