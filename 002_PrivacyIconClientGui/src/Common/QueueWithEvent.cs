/*
 * Wraps a FIFO queue behind a mutex so several threads can share it, and sets a manual-reset event
 * on each enqueue so a waiting consumer can wake. Nothing here resets the event, so it stays
 * signalled after the queue empties.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace PrivacyIconClientGui.Common {
    public class QueueWithEvent<T> {
		readonly Mutex m_QueMutex;
		readonly Queue<T> m_queue;
		public EventWaitHandle EnqueEvent;

		public QueueWithEvent() {
			m_QueMutex = new Mutex(false);
			m_queue    = new Queue<T>();
			EnqueEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
		}

		public void Enqueue(T value) {
			m_QueMutex.WaitOne();
			m_queue.Enqueue(value);

			if(EnqueEvent != null) {
				EnqueEvent.Set();
            }

			m_QueMutex.ReleaseMutex();
		}

		public T Dequeue() {
			m_QueMutex.WaitOne();

			T retVal;
			// An empty queue yields default(T), which cannot be told apart from a stored default
			// value.
			retVal = default(T);
			if(m_queue.Count > 0) {
				retVal = m_queue.Dequeue();
            }

			m_QueMutex.ReleaseMutex();

			return retVal;
		}

		public void clear() {
			m_QueMutex.WaitOne();
			m_queue.Clear();
			m_QueMutex.ReleaseMutex();
		}

		public T Peak() {
			m_QueMutex.WaitOne();

			T retVal;
			retVal = default(T);
			if(m_queue.Count > 0) {
				retVal = m_queue.Peek();
            }

			m_QueMutex.ReleaseMutex();

			return retVal;
		}

		public Int32 Count() {
			m_QueMutex.WaitOne();

			// The count may change as soon as the mutex is released.
			Int32 retVal = m_queue.Count;

			m_QueMutex.ReleaseMutex();

			return retVal;
		}
	}
}
