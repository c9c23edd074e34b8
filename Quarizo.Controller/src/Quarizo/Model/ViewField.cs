/*
 * Holds one field of a view, a definition plus a value, and reports changes to either one. Each
 * setter compares the new value with the stored one. Only when they differ does it raise
 * PropertyChanging, store the value and then raise PropertyChanged, so listeners see the old state
 * first and the new state second. Subscribers are kept in private delegate fields that are updated
 * without locks.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Quarizo.Model
{
	public class ViewField : INotifyPropertyChanged, INotifyPropertyChanging 
	{
		#region Public Properties

		private ViewFieldDefinition definition;
		public ViewFieldDefinition Definition
		{
			get
			{
				return this.definition;
			}
			set
			{
				if (value != this.definition)
				{
					OnPropertyChanging("Definition");
					this.definition = value;
					OnPropertyChanged("Definition");
				}
			}
		}

		private object val;
		public object Value
		{
			get
			{
				return this.val;
			}
			set
			{
				// Both operands are typed object, so != compares references: an equal value in a
				// new box counts as a change and raises both events.
				if (value != this.val)
				{
					OnPropertyChanging("Value");
					this.val = value;
					OnPropertyChanged("Value");
				}
			}
		}

		#endregion

		#region ToString

		/// <summary>
		/// Gives the definition's display name with the value, or NULL when the value is null;
		/// without a definition it falls back to the default type name.
		/// </summary>
		public override string ToString()
		{
			if (this.Definition != null)
				return string.Format("ViewField: {0} = {1}", this.Definition.DisplayName, this.Value != null ? this.Value : "NULL");
			else 
				return base.ToString();
		}

		#endregion

		#region Microsoft INotifyPropertyChanging implementation

		private PropertyChangingEventHandler propertyChangingHandler;
		public event PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free subscribe: combine onto a snapshot and swap it in with CompareExchange. If
			// another thread replaced the field in between, the returned value differs from the
			// snapshot and the loop retries on the fresh list.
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
			// Same retry loop as add, using Delegate.Remove.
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
			// Copied to a local so a concurrent unsubscribe cannot null the field between the
			// check and the call.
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
			// Same compare-and-swap loop as PropertyChanging, for the changed event.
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

	}
}
