/*
 * Presents the records of an IVirtualizedReader as a read-only IList, loading items only when they
 * are asked for. Count asks the reader for its total, opening the reader first if needed. The
 * indexer calls PreCache, which asks the fill strategy for a range around the index, sets the
 * reader's Paging to that range and stores each item read by position and by item. A range that
 * failed is recorded and not read again until Invalidate, which the reader's own Invalidated event
 * triggers. Invalidate clears every cache and then raises Invalidated. The mutating IList members
 * all throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{
	public class SparseList : IList, ICollection, IEnumerable, INotifyPropertyChanged, INotifyPropertyChanging
	{

		#region Microsoft INotifyPropertyChanging implementation

		private PropertyChangingEventHandler propertyChangingHandler;
		public event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler a = this.propertyChangingHandler;
				PropertyChangingEventHandler b;
				do
				{
					b = a;
					PropertyChangingEventHandler c = (PropertyChangingEventHandler)System.Delegate.Combine(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, c, b);
				} while (a != b);
			}
			remove
			{
				PropertyChangingEventHandler a = this.propertyChangingHandler;
				PropertyChangingEventHandler b;
				do
				{
					b = a;
					PropertyChangingEventHandler c = (PropertyChangingEventHandler)System.Delegate.Remove(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, c, b);
				} while (a != b);
			}
		}

		protected virtual void OnPropertyChanging(string property)
		{
			var handler = this.propertyChangingHandler;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(property));
		}

		#endregion

		#region Microsoft INotifyPropertyChanged implementation

		[field: NonSerialized]
		private PropertyChangedEventHandler propertyChangedHandler;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler a = this.propertyChangedHandler;
				PropertyChangedEventHandler b;
				do
				{
					b = a;
					PropertyChangedEventHandler c = (PropertyChangedEventHandler)System.Delegate.Combine(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, c, b);
				} while (a != b);
			}
			remove
			{
				PropertyChangedEventHandler a = this.propertyChangedHandler;
				PropertyChangedEventHandler b;
				do
				{
					b = a;
					PropertyChangedEventHandler c = (PropertyChangedEventHandler)System.Delegate.Remove(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, c, b);
				} while (a != b);
			}
		}

		protected virtual void OnPropertyChanged(string property)
		{
			var handler = this.propertyChangedHandler;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(property));
		}

		#endregion

		#region Private Members

		/// <summary>
		/// True by default: enumeration yields only the items already cached. False walks every
		/// position through the indexer, which loads items as it goes.
		/// </summary>
		private bool useLocalEnumerator = true;
		

		#endregion

		#region Public Properties

		public bool UseLocalEnumerator
		{
			get { return this.useLocalEnumerator; }
			set { this.useLocalEnumerator = value; }
		}
		#endregion

		#region Invalidation

		[field: NonSerialized]
		private EventHandler invalidatedHandler;
		public event EventHandler Invalidated
		{
			add
			{
				EventHandler a = this.invalidatedHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Combine(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.invalidatedHandler, c, b);
				} while (a != b);
			}
			remove
			{
				EventHandler a = this.invalidatedHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Remove(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.invalidatedHandler, c, b);
				} while (a != b);
			}
		}

		protected virtual void OnInvalidated()
		{
			var handler = this.invalidatedHandler;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Failures keyed by the range whose read threw, so PreCache skips that range until
		/// Invalidate; a failed Open is stored under Range(-1, -1).
		/// </summary>
		private Dictionary<Range,Exception> rangeExceptions = new Dictionary<Range,Exception>();
		/// <summary>
		/// Clears both indexes and the remembered failures and resets the strategy under the lock.
		/// The event is raised after the lock is released, so handlers do not run while syncRoot is
		/// held.
		/// </summary>
		public virtual void Invalidate()
		{
			lock (this.syncRoot)
			{
				this.indexByPosition.Clear();
				this.indexByItem.Clear();
				this.rangeExceptions.Clear();
				this.fillStrategy.Invalidate();
			}
			OnInvalidated();
		}

		/// <summary>
		/// Reflects only the cache, not the reader's total, so a list can be empty here while Count
		/// is positive.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.indexByItem.Count == 0 && this.indexByPosition.Count == 0;
			}
		}
		#endregion

		#region Reader

		private IVirtualizedReader reader;
		public IVirtualizedReader Reader
		{
			get { return this.reader; }
			// Raises ReaderChanging before the swap and ReaderChanged after it, even when the same
			// reader is assigned again.
			set 
			{
				OnReaderChanging();
				this.reader = value;
				OnReaderChanged();
			}
		}

		[field: NonSerialized]
		private EventHandler readerChangedHandler;
		public event EventHandler ReaderChanged
		{
			add
			{
				EventHandler a = this.readerChangedHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Combine(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.readerChangedHandler, c, b);
				} while (a != b);
			}
			remove
			{
				EventHandler a = this.readerChangedHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Remove(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.readerChangedHandler, c, b);
				} while (a != b);
			}
		}

		protected virtual void OnReaderChanged()
		{
			var handler = this.readerChangedHandler;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		[field: NonSerialized]
		private EventHandler readerChangingHandler;
		public event EventHandler ReaderChanging
		{
			add
			{
				EventHandler a = this.readerChangingHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Combine(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.readerChangingHandler, c, b);
				} while (a != b);
			}
			remove
			{
				EventHandler a = this.readerChangingHandler;
				EventHandler b;
				do
				{
					b = a;
					EventHandler c = (EventHandler)System.Delegate.Remove(b, value);
					a = System.Threading.Interlocked.CompareExchange(ref this.readerChangingHandler, c, b);
				} while (a != b);
			}
		}

		protected virtual void OnReaderChanging()
		{
			var handler = this.readerChangingHandler;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region Implementation

		public SparseList(IVirtualizedReader reader)
		{
			// These handlers are subscribed before the first assignment, so the reader passed in
			// is hooked to Invalidated like any later reader.
			this.ReaderChanging += new EventHandler(SparseList_ReaderChanging);
			this.ReaderChanged += new EventHandler(SparseList_ReaderChanged);
			this.Reader = reader;
		}

		#region Invalidate event hookup

		private void SparseList_ReaderChanging(object sender, EventArgs e)
		{
			if (this.reader == null)
				return;
			// A fresh delegate removes the earlier subscription because delegates compare equal by
			// target and method.
			this.reader.Invalidated -= new EventHandler(reader_Invalidated);
		}

		private void SparseList_ReaderChanged(object sender, EventArgs e)
		{
			if (this.reader == null)
				return;
			this.reader.Invalidated += new EventHandler(reader_Invalidated);
		}

		private void reader_Invalidated(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		protected virtual object BeforeInsert(int position, object value)
		{
			return value;
		}

		public virtual bool PreCache(int index, bool throwOnError)
		{
			// Already cached: nothing to read.
			if (!this.indexByPosition.Contains(index)) 
			{
				// GetFillRange throws when the reader has no total, and that exception is not
				// caught here whatever throwOnError says.
				Range r = GetFillRange(index);
				if (r == null)
				{
					if (throwOnError)
						throw new ArgumentException(String.Format("Cannot get a fill range for {0}", index));
					return false;
				}

				// This exact range failed before, so it is not read again until Invalidate clears
				// the record.
				if (this.rangeExceptions.ContainsKey(r))
					return false;

				// The reader is told to return r.Count records starting at r.Start; the records
				// are then stored at consecutive positions from r.Start.
				this.Reader.Paging = new PagingSpec(r.Start, r.Count);
				int position = r.Start;
				try
				{
				
					foreach (object o in this.Reader.ReadAll())
					{
						InnerSet(position, o);
						// Advances even when a null item is skipped by InnerSet, so later items
						// keep their positions.
						position++;
					}
				}
				catch (Exception ex)
				{
					// Items stored before the failure stay cached. A NullFeedException ends with
					// false; any other exception is rethrown, even when throwOnError is false.
					this.rangeExceptions[r] = ex;
					if (ex is VirtualizedFeedReader.NullFeedException)
						return false;
					throw;
				}
			}
			return true;
		}

		protected virtual object ProxyGetAtIndex(int index)
		{
			if (!PreCache(index, true))
				return null;
			
			// The non-generic SortedList indexer returns null for a missing key, so a position the
			// read did not fill gives null.
			return this.indexByPosition[index];
		}

		protected virtual int ProxyGetCount()
		{
			
			// The reader is opened on first use. If opening fails, the exception is recorded and
			// the count is 0.
			if (!this.Reader.IsOpen)
			{
				try
				{
					this.Reader.Open();
				}
				catch (Exception ex)
				{
					this.rangeExceptions[new Range(-1, -1)] = ex;
					return 0;
				}
			}

			if (!this.Reader.CanVirtualize)
			{
				// For a feed reader that holds an exception, HasError is set before reporting 0.
				VirtualizedFeedReader vfr = this.Reader as VirtualizedFeedReader;
				if (vfr != null && vfr.Exception != null)
				{
					vfr.HasError = true;
				}
				return 0;
			}

			if (!this.Reader.TotalRecords.HasValue)
				return 0;

			return this.Reader.TotalRecords.Value;
		}

		#region IFillStrategy

		/// <summary>
		/// A block of positions to load: Start and Count, ending before Start + Count. ToString
		/// gives "(20..40) [20]" for start 20 and count 20. Two ranges are equal when both fields
		/// match, and the hash uses Start alone, which keeps it consistent with Equals for use as a
		/// dictionary key.
		/// </summary>
		public class Range
		{
			int start;
			int count;
			public Range(int start, int count)
			{
				this.start = start;
				this.count = count;
			}

			public int Start
			{
				get { return this.start;  }
				set { this.start = value; }
			}

			public int Count
			{
				get { return this.count; }
				set { this.count = value; }
			}

			public override string ToString()
			{
				return String.Format("({0}..{1}) [{2}]", this.Start, this.Start + this.Count, this.Count); 
			}
			public override bool Equals(object obj)
			{
				Range r = obj as Range;
				if (r == null)
					return false;
				return r.count == this.count && r.start == this.start;
			}
			public override int GetHashCode()
			{
				return this.start;
			}
		}
		public interface IFillStrategy
		{
			void Invalidate();
			/// <summary>
			/// Returns the range to load so that count positions from index are covered, given
			/// total records.
			/// </summary>
			Range Requesting(int index, int count, int total);
		}

		public class IdentityFillStrategy : IFillStrategy
		{
			#region IFillStrategy Members

			public void Invalidate()
			{
				
			}

			/// <summary>
			/// Loads exactly what was asked for; GetFillRange asks for one, so each item is read on
			/// its own.
			/// </summary>
			public Range Requesting(int index, int count, int total)
			{
				return new Range(index, count);
			}

			#endregion
		}

		public class PreloadAllFillStrategy : IFillStrategy
		{
			#region IFillStrategy Members

			public void Invalidate()
			{
			}

			/// <summary>
			/// Any request loads every record, 0 up to total.
			/// </summary>
			public Range Requesting(int index, int count, int total)
			{
				return new Range(0, total);
			}

			#endregion
		}

		public class PageFillStrategy : IFillStrategy
		{
			#region IFillStrategy Members

			public void Invalidate()
			{
			}

			int pageSize = 20;
			public int PageSize
			{
				get { return this.pageSize; }
				set { this.pageSize = value; }
			}

			/// <summary>
			/// Aligns to the page holding index. With PageSize 20 and index 45, the page is 2, so
			/// the range is start 40, count 20; with total 50 the count is cut to 10. A PageSize of
			/// 0 throws DivideByZeroException.
			/// </summary>
			public Range Requesting(int index, int count, int total)
			{
				int firstPage = index / this.pageSize;
				Range r = new Range(firstPage  * this.pageSize, this.pageSize);
				if (r.Start + r.Count > total)
					r.Count = total - r.Start;
				return r;
			}

			#endregion
		}

		public class RadiusFillStrategy : IFillStrategy
		{
			#region IFillStrategy Members

			public void Invalidate()
			{

			}

			int radius = 10;
			public int Radius
			{
				get { return this.radius; }
				set { this.radius = value; }
			}

			/// <summary>
			/// Starts radius before index and spans count + radius. With radius 10, index 25 and
			/// count 1, the range is start 15, count 11. With index 5 and total 10, the start is
			/// clamped to 0 and the count is cut from 11 to 10.
			/// </summary>
			public Range Requesting(int index, int count, int total)
			{
				int start = index - this.radius;
				int max = count + this.radius;
				if (start < 0)
					start = 0;
				if (start + max > total)
					max = total - start;
				return new Range(start, max);
			}
			#endregion

		}


		/// <summary>
		/// Identity by default. The setter accepts null, in which case GetFillRange throws.
		/// </summary>
		private IFillStrategy fillStrategy = new IdentityFillStrategy();
		public IFillStrategy FillStrategy
		{
			get { return this.fillStrategy; }
			set { this.fillStrategy = value; }
		}

		protected virtual Range GetFillRange(int index)
		{
			// Throws ApplicationException unless there is a reader, a strategy and a known total;
			// one item is requested around index.
			if (this.Reader == null || this.FillStrategy == null || !this.Reader.TotalRecords.HasValue)
				throw new ApplicationException("Unable to get Fill Range");
			return this.FillStrategy.Requesting(index, 1, this.Reader.TotalRecords.Value);
		}
		#endregion

		#region IExpirationStrategy

		public interface IExpirationStrategy
		{
			/// <summary>
			/// Subscribers receive the Range wrapped in ValueEventArgs.
			/// </summary>
			event EventHandler<ValueEventArgs<Range>> Expire;
			void NotifyRequest(int mostRecentIndex, int mostRecentCount, int mostRecentTotal);
			void NotifyStats(int cacheSize, int cacheCapacity);
		}

		public class FifoExpirationStrategy : IExpirationStrategy
		{
			#region IExpirationStrategy Members

			int absoluteMaxRecords;
			public int AbsoluteMaxRecords
			{
				get { return this.absoluteMaxRecords; }
				set { this.absoluteMaxRecords = value; }
			}


			[field: NonSerialized]
			private EventHandler<ValueEventArgs<Range>> expireHandler;
			public event EventHandler<ValueEventArgs<Range>> Expire
			{
				add
				{
					EventHandler<ValueEventArgs<Range>> a = this.expireHandler;
					EventHandler<ValueEventArgs<Range>> b;
					do
					{
						b = a;
						EventHandler<ValueEventArgs<Range>> c = (EventHandler<ValueEventArgs<Range>>)System.Delegate.Combine(b, value);
						a = System.Threading.Interlocked.CompareExchange(ref this.expireHandler, c, b);
					} while (a != b);
				}
				remove
				{
					EventHandler<ValueEventArgs<Range>> a = this.expireHandler;
					EventHandler<ValueEventArgs<Range>> b;
					do
					{
						b = a;
						EventHandler<ValueEventArgs<Range>> c = (EventHandler<ValueEventArgs<Range>>)System.Delegate.Remove(b, value);
						a = System.Threading.Interlocked.CompareExchange(ref this.expireHandler, c, b);
					} while (a != b);
				}
			}

			protected virtual void OnExpire(Range r)
			{
				if (this.expireHandler == null)
					return;
				this.expireHandler(this, new ValueEventArgs<Range>(r));
			}

			public void NotifyRequest(int mostRecentIndex, int mostRecentCount, int mostRecentTotal)
			{

			}

			public void NotifyStats(int cacheSize, int cacheCapacity)
			{

			}

			#endregion

		}
		#endregion
		#region IList Members

		#region IList.Add is NOT ALLOWED (no Adding talent)

		public int Add(object value)
		{
			throw new NotImplementedException("Add is not allowed."); 
		}

		#endregion

		/// <summary>
		/// Checks only cached items, through the reverse index.
		/// </summary>
		public bool Contains(object value)
		{
			return this.indexByItem.Contains(value);
		}

		public int IndexOf(object value)
		{
			// Hashtable keys cannot be null, so null is answered before the lookup.
			if (value == null)
				return -1;
			if (!this.indexByItem.Contains(value))
				return -1;
			// When the same item was stored at two positions, the position written last is
			// returned.
			return (int) this.indexByItem[value];
		}
		
		#region IList.Insert is NOT ALLOWED (no Insterting talent)

		public void Insert(int index, object value)
		{
			throw new NotImplementedException("Insert is not allowed.");
		}

		#endregion

		public bool IsFixedSize
		{
			get { return false; }
		}
		#region IList.Remove is NOT ALLOWED (no removal)

		public void Remove(object value)
		{
			throw new NotImplementedException("Remove is not allowed." );
		}

		#endregion


		public object this[int index]
		{
			get 
			{
				// May start a read through PreCache; returns null when the item could not be
				// loaded.
				return ProxyGetAtIndex(index);
			}
			set 
			{
				throw new NotImplementedException("Set is not allowed.");
			}
		}

		public void CopyTo(Array array, int index)
		{
			// Each cached item goes to index + its position, and gaps are left untouched: items
			// cached at 3 and 7 with index 10 land in array[13] and array[17].
			foreach (int i in this.indexByPosition.Keys)
			{
				array.SetValue(this.indexByPosition[i], index + i);
			}
		}
		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			// A private object that Invalidate and InnerSet lock on.
			get { return this.syncRoot; }
		}

		#region IList.Clear is NOT ALLOWED (no cleaning)

		public void Clear()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		public bool IsReadOnly
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#region IList.RemoveAt is NOT ALLOWED (no removal)

		public void RemoveAt(int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion


		public int Count
		{
			// Not cached: every read asks the reader again.
			get { return ProxyGetCount(); }
		}

		#endregion

		#region IEnumerable Members
		public IEnumerator GetEnumerator()
		{
			// The loaded enumerator copies the cached items now; the other one reads Count once
			// and then goes through the indexer.
			if (this.useLocalEnumerator)
				return new SparseLoadedEnumerator(this.indexByPosition);
			
			return new SparseEnumerator(this);
		}

		#endregion

		#region Other
		protected virtual void InnerSet(int realIndex, object item)
		{
			lock (this.syncRoot)
			{

				// Null items are not stored, so their positions stay uncached.
				if (item == null)
					return;
				this.indexByPosition[realIndex] = item;
				// The reverse entry lets Contains and IndexOf work without a scan.
				this.indexByItem[item] = realIndex;
			}
		}
		#endregion

		/// <summary>
		/// SortedList keeps positions in ascending order, so copies of its values come out in
		/// position order.
		/// </summary>
		protected IDictionary indexByPosition = new SortedList();
		protected IDictionary indexByItem = new Hashtable();
		private object syncRoot = new object();

		#region Enumerators
		public class SparseEnumerator : IEnumerator
		{
			private SparseList sparseList;
			private int index = -1;
			private int count = -1;

			public SparseEnumerator(SparseList list)
			{
				this.sparseList = list;
				// Count is taken once; later changes to the reader's total do not change where
				// enumeration stops.
				this.count = this.sparseList.Count;
			}

			public object Current
			{ 
				get
				{
					if (this.index < 0)
						throw new InvalidOperationException("The enumerator is positioned before the first element of the collection or after the last element. ");
					// Reads through the list's indexer, so each step may load a range from the
					// reader.
					return this.sparseList[this.index];
				}
			}

			public bool MoveNext()
			{
				this.index++;
				return this.index < this.count;
			}

			public void Reset()
			{
				this.index = -1;
			}
		}

		public class SparseLoadedEnumerator : IEnumerator
		{
			IEnumerator innerEnum = null;
			object[] indexByPositionCopy = null;

			public SparseLoadedEnumerator(IDictionary indexByPosition)
			{
				// Copies the values at construction, in position order, so later cache changes do
				// not affect this enumeration.
				this.indexByPositionCopy = new object[indexByPosition.Values.Count];
				indexByPosition.Values.CopyTo(this.indexByPositionCopy, 0);
				this.innerEnum = this.indexByPositionCopy.GetEnumerator();
			}

			public object Current
			{
				get 
				{
					if (this.innerEnum != null)
						return this.innerEnum.Current;
					return null;
				}
			}

			public bool MoveNext()
			{
				if (this.innerEnum != null)
					return this.innerEnum.MoveNext();
				return false;
			}

			public void Reset()
			{
				if (this.innerEnum != null)
					this.innerEnum.Reset();
			}
		}
		#endregion
	}
	#endregion
}
