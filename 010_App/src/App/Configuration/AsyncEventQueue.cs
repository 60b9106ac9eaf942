/*
 * Holds callbacks, each with an optional parameter, in a singly linked list and runs them later
 * from a Windows Forms timer tick every 500 ms. Enqueue appends at the tail under syncRoot, and
 * each tick drains the list from the head, so callbacks run in the order they were queued.
 */
using System;
using System.Windows.Forms;

namespace App.Configuration
{
	/// <summary>
	/// Queues callbacks and invokes them from a timer on the UI thread.
	/// </summary>
	public class AsyncEventQueue : IDisposable
	{
		public delegate void EventCallback(object param);

		private class QueuedEvent
		{
			EventCallback callback;
			object parameter;
			QueuedEvent next;

			public QueuedEvent(EventCallback iEvent, object iParam)
			{
				callback = iEvent;
				parameter = iParam;
			}

			public void Dispatch()
			{
				callback(parameter);
			}

			public QueuedEvent Next
			{
				get { return next; }
				set { next = value; }
			}
		}

		protected Timer timer;
		QueuedEvent head;
		private object syncRoot = new object();

		public AsyncEventQueue()
		{
			timer = new Timer();
			timer.Interval = 500;
			timer.Tick += new EventHandler( OnTimerTick );
			timer.Start();
		}

		~AsyncEventQueue()
		{
			ReleaseResources( false );
		}

		public void Dispose()
		{
			ReleaseResources( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void ReleaseResources( bool disposing )
		{
			if( disposing )
			{
				timer.Stop();
				timer.Dispose();
				lock ( syncRoot )
				{
					head = null;
				}
			}
		}

		void OnTimerTick( object sender, EventArgs e )
		{
			if( head != null )
			{
				try
				{
					// Callbacks queued while the list is draining run in the same tick. An
					// exception ends the drain: the failing event is already unlinked, and the
					// rest wait for the next tick.
					while( head != null )
					{
						QueuedEvent h = head;
						lock ( syncRoot )
						{
							head = head.Next;
						}
						h.Dispatch();
					}
				}
				catch( Exception ex )
				{
					App.Contacts2.Log.LogError( "AsyncEvent error : {0} - {1}", ex.Message, ex.StackTrace );
				}
			}
		}

		public void Enqueue( EventCallback iEvent )
		{
			Enqueue( iEvent, null );
		}

		public void Enqueue( EventCallback iEvent, object iParam )
		{
			QueuedEvent h = new QueuedEvent( iEvent, iParam );
			lock ( syncRoot )
			{
				if( head == null )
				{
					head = h;
				}
				else
				{
					QueuedEvent nn = head;
					// Walks to the tail on every append, so the cost grows with the queue length.
					while ( true )
					{
						if( nn.Next == null )
						{
							nn.Next = h;
							break;
						}
						nn = nn.Next;
					}
				}
			}
		}
	}
}
