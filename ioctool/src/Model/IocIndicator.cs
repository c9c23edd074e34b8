/*
 * Models a tree of indicator conditions for XML serialization: an IocIndicator combines its
 * IndicatorItem leaves and nested IocIndicator children under an OR/AND operator, and each item
 * pairs a Context with a Content value and a condition string. Most properties raise
 * PropertyChanging before and PropertyChanged after a change. Each class keeps its own handler
 * fields and updates them with a compare-and-swap loop, so subscribing threads don't overwrite
 * each other. Clone builds a new tree from the root down through every item and child, and Equals
 * compares operator and contents while ignoring ids and parameters. The two partial sections of
 * IocIndicator share the _PropertyChanged field.
 */
using System;

using System.Xml.Serialization;

using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Quarizo.Model
{
	/// <summary>
	/// Describes an ioc indicator.
	/// </summary>
	[XmlRoot("Indicator", Namespace = "http://schemas.quarizo.com/2010/ioc")]
	public partial class IocIndicator : IUniqeIdentity, ICloneable, INotifyPropertyChanged, INotifyPropertyChanging
	{


		#region INotifyPropertyChanging Members

		// the private member
		PropertyChangingEventHandler _PropertyChanging;

		// public custom event accessor
		public event PropertyChangingEventHandler PropertyChanging
		{
			// thread-safe add handler
			add
			{
				// Lock-free subscribe: take a snapshot, build a new combined delegate from it, and
				// store it only if the field still holds that snapshot. Delegates are immutable,
				// so Combine always yields a new object and the snapshot stays valid to compare
				// against.
				var eventSource = _PropertyChanging;
				PropertyChangingEventHandler eventCopy;
				do
				{
					eventCopy = eventSource;
					var desired = (PropertyChangingEventHandler)Delegate.Combine(eventCopy, value);
					// CompareExchange returns the value the field held before the attempt. If
					// another thread changed the field in between, that value differs from
					// eventCopy and the loop retries with it, so neither handler is lost.
					eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
				}
				while (eventSource != eventCopy);
			}

			// thread-safe remove handler
			remove
			{
				// Unsubscribe works the same way as subscribe. Removing a handler that was never
				// added leaves the list as it was, and removing the last one leaves the field
				// null.
				var eventSource = _PropertyChanging;
				PropertyChangingEventHandler eventCopy;
				do
				{
					eventCopy = eventSource;
					var desired = (PropertyChangingEventHandler)Delegate.Remove(eventCopy, value);
					eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
				}
				while (eventSource != eventCopy);
			}
		}


		// raiser method
		protected virtual void OnPropertyChanging (string property)
		{
			// The handler is read into a local once, so a concurrent unsubscribe that sets the
			// field to null between the check and the call can't cause a NullReferenceException.
			var handler = _PropertyChanging;
			if (handler != null)
			{
				handler(this, new PropertyChangingEventArgs(property));
			}
		}

		#endregion

		#region INotifyPropertyChanged Members

		// the private member
		PropertyChangedEventHandler _PropertyChanged;

		// public custom event accessor
		public event PropertyChangedEventHandler PropertyChanged
		{
			// thread-safe add handler
			add
			{
				// Same compare-and-swap scheme as PropertyChanging, applied to the PropertyChanged
				// handler field.
				var eventSource = _PropertyChanged;
				PropertyChangedEventHandler eventCopy;
				do
				{
					eventCopy = eventSource;
					var desired = (PropertyChangedEventHandler)Delegate.Combine(eventCopy, value);
					eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
				}
				while (eventSource != eventCopy);
			}

			// thread-safe remove handler
			remove
			{
				var eventSource = _PropertyChanged;
				PropertyChangedEventHandler eventCopy;
				do
				{
					eventCopy = eventSource;
					var desired = (PropertyChangedEventHandler)Delegate.Remove(eventCopy, value);
					eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
				}
				while (eventSource != eventCopy);
			}
		}


		// raiser method
		protected virtual void OnPropertyChanged (string property)
		{
			// The snapshot is taken for the same reason as in OnPropertyChanging. Listeners get
			// only the property name, not the old or new value.
			var handler = _PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(property));
			}
		}

		#endregion

		#region Properties

		#region Operator

		// member name
		static string _OperatorMemberName = null;

		// member variable
		private IocOperator _Operator;


		// normal attribute
		[XmlAttribute("operator")]
		public virtual IocOperator Operator
		{
			get
			{
				return _Operator;
			}
			// Unlike the other setters, this one raises no PropertyChanging. It also raises
			// PropertyChanged on every assignment, even when the value is the same.
			set
			{
				{
					// updating local member
					_Operator = value;

					// checking if there are event subscribers
					var handler = _PropertyChanged;
					// The value has already been stored, so returning early skips only the
					// notification and costs nothing when nobody listens.
					if (handler == null)
					{
						// quit if none
						return;
					}

					// obtained dynamically, but cached statically
					if (_OperatorMemberName == null)
					{
						// Inside the setter the current method is named "set_Operator"; removing
						// the first 4 characters, "set_", gives "Operator". The result is kept in
						// a static field shared by all instances, so reflection runs at most once
						// per concurrent first use.
						_OperatorMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
					}

					// firing the event
					var memberName = _OperatorMemberName;
					var e = new PropertyChangedEventArgs(memberName);
					handler(this, e);
				}
			}
		}
		#endregion

		/// <summary>
		/// Without a wrapper element, each list entry is written as a repeated IndicatorItem
		/// element directly under this Indicator element.
		/// </summary>
		[XmlElement("IndicatorItem")]
		public List<IndicatorItem> IndicatorItems
		{
			get
			{
				return indicatorItems;
			}

			set
			{
				// List<T> has no == overload, so this is a reference check. Assigning a different
				// list with the same contents still raises both events, and editing the current
				// list in place raises none.
				if (value != indicatorItems)
				{
					// The order is changing, then store, then changed. Listeners on
					// PropertyChanging still see the old list through the getter.
					OnPropertyChanging("IndicatorItems");
					this.indicatorItems = value;
					OnPropertyChanged("IndicatorItems");
				}
			}
		}
		/// <summary>
		/// Child indicators are written as nested Indicator elements, which is what makes the
		/// structure a recursive tree.
		/// </summary>
		[XmlElement("Indicator")]
		public List<IocIndicator> IocIndicators
		{
			get
			{
				return iocIndicators;
			}

			set
			{
				if (value != iocIndicators)
				{
					OnPropertyChanging("IocIndicators");
					this.iocIndicators = value;
					OnPropertyChanged("IocIndicators");
				}
			}
		}

		#endregion

		/// <summary>
		/// XmlEnum maps these members to the text "OR" and "AND" in the operator attribute,
		/// independent of the C# member names.
		/// </summary>
		public enum IocOperator
		{
			[XmlEnum("OR")]
			Or,
			[XmlEnum("AND")]
			And
		}

		/// <summary>
		/// Starts null; no constructor here creates it, so readers of IndicatorItems must handle
		/// null.
		/// </summary>
		private List<IndicatorItem> indicatorItems;

		private List<IocIndicator> iocIndicators;

		public override bool Equals(object obj)
		{
			// Any non-IocIndicator, including null, compares unequal.
			var o = obj as IocIndicator;
			if (o == null)
				return false;

			// UniqueIdentity and Parameters take no part in equality, so two indicators with
			// different ids but the same operator and contents are equal.
			return this.Operator == o.Operator && CollectionUtils.CollectionsEqual(IndicatorItems, o.IndicatorItems)
				&& CollectionUtils.CollectionsEqual(IocIndicators, o.IocIndicators);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The copy is new and has no subscribers, so the setter calls below store values
			// without notifying anyone.
			IocIndicator copy = new IocIndicator();
			copy.Operator = this.Operator;
			copy.UniqueIdentity = this.UniqueIdentity;
			// Each parameter is recreated from its Name, Title and Value. Editing a copied
			// Parameter object therefore leaves the original's objects untouched. A null list
			// stays null, and an empty one becomes a new empty list.
			if (this.Parameters != null)
			{
				copy.Parameters = new List<IocTest.Parameter>();
				foreach (IocTest.Parameter p in this.Parameters)
					copy.Parameters.Add(new IocTest.Parameter { Name = p.Name, Title = p.Title, Value = p.Value });
			}
			if (this.IndicatorItems != null)
			{
				copy.IndicatorItems = new List<IndicatorItem>();
				foreach (IndicatorItem indicatorItem in this.IndicatorItems)
				{
					// Items are copied through their own Clone, so the copy's Content and Context
					// are separate objects.
					copy.IndicatorItems.Add((IndicatorItem)indicatorItem.Clone());
				}
			}

			if (this.IocIndicators != null)
			{
				copy.IocIndicators = new List<IocIndicator>();
				foreach (IocIndicator indicator in this.IocIndicators)
				{
					// Children clone themselves the same way, so the whole subtree is copied level
					// by level.
					copy.IocIndicators.Add((IocIndicator)indicator.Clone());
				}
			}
			return copy;
		}

		/// <summary>
		/// A leaf test inside an indicator. It holds the same event plumbing as its parent but with
		/// separate handler fields, so subscribing to a parent doesn't observe changes in its
		/// items.
		/// </summary>
		public class IndicatorItem : IUniqeIdentity, ICloneable, INotifyPropertyChanged, INotifyPropertyChanging
		{
			#region INotifyPropertyChanging Members

			// the private member
			PropertyChangingEventHandler _PropertyChanging;

			// public custom event accessor
			public event PropertyChangingEventHandler PropertyChanging
			{
				// thread-safe add handler
				add
				{
					// Same compare-and-swap subscription as IocIndicator, applied to this item's
					// own PropertyChanging field.
					var eventSource = _PropertyChanging;
					PropertyChangingEventHandler eventCopy;
					do
					{
						eventCopy = eventSource;
						var desired = (PropertyChangingEventHandler)Delegate.Combine(eventCopy, value);
						eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
					}
					while (eventSource != eventCopy);
				}

				// thread-safe remove handler
				remove
				{
					var eventSource = _PropertyChanging;
					PropertyChangingEventHandler eventCopy;
					do
					{
						eventCopy = eventSource;
						var desired = (PropertyChangingEventHandler)Delegate.Remove(eventCopy, value);
						eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
					}
					while (eventSource != eventCopy);
				}
			}


			// raiser method
			protected virtual void OnPropertyChanging (string property)
			{
				// The handler is snapshotted before the null check, as in the outer class.
				var handler = _PropertyChanging;
				if (handler != null)
				{
					handler(this, new PropertyChangingEventArgs(property));
				}
			}

			#endregion

			#region INotifyPropertyChanged Members

			// the private member
			PropertyChangedEventHandler _PropertyChanged;

			// public custom event accessor
			public event PropertyChangedEventHandler PropertyChanged
			{
				// thread-safe add handler
				add
				{
					var eventSource = _PropertyChanged;
					PropertyChangedEventHandler eventCopy;
					do
					{
						eventCopy = eventSource;
						var desired = (PropertyChangedEventHandler)Delegate.Combine(eventCopy, value);
						eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
					}
					while (eventSource != eventCopy);
				}

				// thread-safe remove handler
				remove
				{
					var eventSource = _PropertyChanged;
					PropertyChangedEventHandler eventCopy;
					do
					{
						eventCopy = eventSource;
						var desired = (PropertyChangedEventHandler)Delegate.Remove(eventCopy, value);
						eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
					}
					while (eventSource != eventCopy);
				}
			}


			// raiser method
			protected virtual void OnPropertyChanged (string property)
			{
				var handler = _PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(property));
				}
			}

			#endregion

			/// <summary>
			/// Condition is stored as a string, not as this enum, so the enum and the string
			/// constants below are separate vocabularies.
			/// </summary>
			public enum IocCondition
			{
				Is,
				IsNot,
				Contains,
				ContinasNot
			}

			/// <summary>
			/// All four condition strings are lowercase. The Condition setter compares values
			/// exactly as given.
			/// </summary>
			public const string IsCondition = "is";
			public const string IsNotCondition = "isnot";
			public const string ContainsCondition = "contains";
			public const string ContainsNotCondition = "containsnot";

			#region Properties

			#region UniqueIdentity

			/// <summary>
			/// Plain auto-property: unlike IocIndicator.UniqueIdentity, setting it raises no change
			/// events.
			/// </summary>
			[XmlAttribute("id")]
			public string UniqueIdentity
			{
				get;
				set;
			}
			#endregion

			#region Condition
			private string condition;

			[XmlAttribute("condition")]
			public string Condition
			{
				get
				{
					return this.condition;
				}
				set
				{
					// String == compares by value, so assigning an equal string raises no events.
					if (value != this.condition)
					{
						this.OnPropertyChanging("Condition");
						this.condition = value;
						this.OnPropertyChanged("Condition");
					}
				}
			}
			#endregion

			#region Context
			private IndicatorItemContext context;

			[XmlElement("Context")]
			public IndicatorItemContext Context
			{
				get
				{
					return this.context;
				}
				set
				{
					// IndicatorItemContext defines no == operator, so this is a reference
					// comparison. A distinct but Equals-equal context still triggers both events.
					if (value != this.context)
					{
						this.OnPropertyChanging("Context");
						this.context = value;
						this.OnPropertyChanged("Context");
					}
				}
			}
			#endregion

			#region Content
			private IndicatorItemContent content;

			[XmlElement("Content")]
			public IndicatorItemContent Content
			{
				get
				{
					return this.content;
				}
				set
				{
					if (value != this.content)
					{
						this.OnPropertyChanging("Content");
						this.content = value;
						this.OnPropertyChanged("Content");
					}
				}
			}
			#endregion

			#region Comment
			private string comment;

			[XmlElement("Comment")]
			public string Comment
			{
				get
				{
					return this.comment;
				}
				set
				{
					if (value != this.comment)
					{
						this.OnPropertyChanging("Comment");
						this.comment = value;
						this.OnPropertyChanged("Comment");
					}
				}
			}
			#endregion
			#region Parameters
			private List<IocTest.Parameter> parameters;

			/// <summary>
			/// These param elements are written in a namespace separate from the root Indicator
			/// namespace. The namespace must match for the items to be read back.
			/// </summary>
			[XmlElement("param", Namespace="http://schemas.quarizo.com/2010/ioc/TR/")]
			public List<IocTest.Parameter> Parameters
			{
				get
				{
					return this.parameters;
				}
				set
				{
					// Both events are raised on every assignment, even when the same list is set
					// again. PropertyChanging and PropertyChanged are not raised for Parameters.
					this.OnParametersChanging();
					this.parameters = value;
					this.OnParametersChanged();
				}
			}

			/// <summary>
			/// Field-like event: the compiler generates its subscription, unlike the hand-written
			/// loops used for the property events.
			/// </summary>
			public event EventHandler ParametersChanged;

			protected virtual void OnParametersChanged()
			{
				var handler = ParametersChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}

			public event EventHandler ParametersChanging;

			protected virtual void OnParametersChanging()
			{
				var handler = ParametersChanging;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}

			#endregion
			#endregion

			public object Clone()
			{
				// A null Content or Context stays null in the copy. A non-null one is cloned into
				// a new object.
				var copy = new IndicatorItem();

				if (this.Content != null)
					copy.Content = (IndicatorItemContent)this.Content.Clone();

				if (this.Context != null)
					copy.Context = (IndicatorItemContext)this.Context.Clone();

				// Strings are immutable, so sharing them with the copy is equivalent to copying
				// them.
				copy.Comment = this.Comment;
				copy.Condition = this.Condition;
				copy.UniqueIdentity = this.UniqueIdentity;
				if (this.Parameters != null)
				{
					// Parameters are rebuilt entry by entry, the same way IocIndicator.Clone does
					// it.
					copy.Parameters = new List<IocTest.Parameter>();
					foreach (IocTest.Parameter p in this.Parameters)
						copy.Parameters.Add(new IocTest.Parameter { Name = p.Name, Title = p.Title, Value = p.Value });
				}

				return copy;
			}

			public override bool Equals(object obj)
			{
				var o = obj as IndicatorItem;

				// object.Equals treats two nulls as equal and calls the virtual Equals otherwise,
				// so Content and Context compare by field values. UniqueIdentity and Parameters
				// are ignored.
				return o != null && (this.Comment == o.Comment && this.Condition == o.Condition
					&& object.Equals(this.Content, o.Content) && object.Equals(this.Context, o.Context));
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			#region Nested type: IndicatorItemContent

			/// <summary>
			/// The typed value an item tests against. The type travels as an XML attribute and the
			/// value as the element's text. Its hash is 0 when both fields are null; otherwise it
			/// is Content's hash, or Type's when Content is null. For example, Type "md5" with null
			/// Content hashes as "md5". Equal objects share both fields, so they always get equal
			/// hashes.
			/// </summary>
			public class IndicatorItemContent : ICloneable, INotifyPropertyChanging, INotifyPropertyChanged
			{
				#region INotifyPropertyChanging Members

				// the private member
				PropertyChangingEventHandler _PropertyChanging;

				// public custom event accessor
				public event PropertyChangingEventHandler PropertyChanging
				{
					// thread-safe add handler
					add
					{
						var eventSource = _PropertyChanging;
						PropertyChangingEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangingEventHandler)Delegate.Combine(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}

					// thread-safe remove handler
					remove
					{
						var eventSource = _PropertyChanging;
						PropertyChangingEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangingEventHandler)Delegate.Remove(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}
				}


				// raiser method
				protected virtual void OnPropertyChanging (string property)
				{
					var handler = _PropertyChanging;
					if (handler != null)
					{
						handler(this, new PropertyChangingEventArgs(property));
					}
				}

				#endregion

				#region INotifyPropertyChanged Members

				// the private member
				PropertyChangedEventHandler _PropertyChanged;

				// public custom event accessor
				public event PropertyChangedEventHandler PropertyChanged
				{
					// thread-safe add handler
					add
					{
						var eventSource = _PropertyChanged;
						PropertyChangedEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangedEventHandler)Delegate.Combine(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}

					// thread-safe remove handler
					remove
					{
						var eventSource = _PropertyChanged;
						PropertyChangedEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangedEventHandler)Delegate.Remove(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}
				}


				// raiser method
				protected virtual void OnPropertyChanged (string property)
				{
					var handler = _PropertyChanged;
					if (handler != null)
					{
						handler(this, new PropertyChangedEventArgs(property));
					}
				}

				#endregion

				#region Types

				/// <summary>
				/// Known values for the Type attribute. The Type setter doesn't restrict it to
				/// these, so any string round-trips.
				/// </summary>
				public const string IntContentType = "int";
				public const string StringContentType = "string";
				public const string Md5ContentType = "md5";
				public const string IpContentType = "IP";
				public const string DateContentType = "date";

				#endregion

				#region Constructors

				public IndicatorItemContent()
				{
				}

				/// <summary>
				/// Goes through the property setters. A freshly built object has no subscribers, so
				/// no events fire.
				/// </summary>
				public IndicatorItemContent(string type, string content)
				{
					this.Type = type;
					this.Content = content;
				}

				#endregion

				#region Properties

				#region Type

				private string type;

				[XmlAttribute("type")]
				public string Type
				{
					get
					{
						return this.type;
					}
					set
					{
						if (value != this.type)
						{
							this.OnPropertyChanging("Type");
							this.type = value;
							this.OnPropertyChanged("Type");
						}
					}
				}
				#endregion

				#region Content

				private string content;

				/// <summary>
				/// XmlText makes the value the element's inner text rather than an attribute or
				/// child element.
				/// </summary>
				[XmlText]
				public string Content
				{
					get
					{
						return this.content;
					}
					set
					{
						if (value != this.content)
						{
							this.OnPropertyChanging("Content");
							this.content = value;
							this.OnPropertyChanged("Content");
						}
					}
				}
				#endregion

				#endregion

				#region ICloneable Members

				// returns a new, flat-copy of this instance 
				public object Clone()
				{
					// Both fields are strings, so copying the two references gives an independent,
					// equal copy with no subscribers.
					return new IndicatorItemContent(this.Type, this.Content);
				}

				#endregion

				#region Overrides

				// compares to another object
				// returns true if the given object is equal to this one
				public override bool Equals(object obj)
				{
					// attempt to cast the obj
					var item = obj as IndicatorItemContent;

					// return false if the cast failed
					if (item == null)
					{
						// A failed cast covers both null and other types. When the cast succeeds,
						// Type and Content are compared by string value.
						return false;
					}

					// compare the fields
					return this.Type == item.Type && this.Content == item.Content;
				}

				// gets a hash code for this instance
				public override int GetHashCode()
				{
					// dumb way to hash this object
					return this.Content == null && this.Type == null ? 0 : (this.Content ?? this.Type).GetHashCode();
				}

				#endregion
			}

			#endregion

			#region Nested type: IndicatorItemContext

			/// <summary>
			/// Describes where an item looks: the document, search and type attributes. Its hash
			/// uses the first non-null of Document, SearchTerm and Type, or 0 when all three are
			/// null, so Equals-equal contexts always hash alike.
			/// </summary>
			public class IndicatorItemContext : ICloneable, INotifyPropertyChanged, INotifyPropertyChanging
			{
				#region Constructors

				public IndicatorItemContext()
				{
				}

				/// <summary>
				/// The arguments go in document, search, type order. Clone relies on this same
				/// order.
				/// </summary>
				public IndicatorItemContext(string document, string search, string type)
				{
					this.Document = document;
					this.SearchTerm = search;
					this.Type = type;
				}

				#endregion

				#region Properties

				#region Document

				private string document;

				[XmlAttribute("document")]
				public string Document
				{
					get
					{
						return this.document;
					}
					set
					{
						// As with the other string properties, assigning an equal value raises
						// neither event.
						if (value != this.document)
						{
							this.OnPropertyChanging("Document");
							this.document = value;
							this.OnPropertyChanged("Document");
						}
					}
				}
				#endregion

				#region INotifyPropertyChanging Members

				// the private member
				PropertyChangingEventHandler _PropertyChanging;

				// public custom event accessor
				public event PropertyChangingEventHandler PropertyChanging
				{
					// thread-safe add handler
					add
					{
						// The same compare-and-swap subscription again, on this class's own
						// handler field.
						var eventSource = _PropertyChanging;
						PropertyChangingEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangingEventHandler)Delegate.Combine(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}

					// thread-safe remove handler
					remove
					{
						var eventSource = _PropertyChanging;
						PropertyChangingEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangingEventHandler)Delegate.Remove(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}
				}


				// raiser method
				protected virtual void OnPropertyChanging (string property)
				{
					var handler = _PropertyChanging;
					if (handler != null)
					{
						handler(this, new PropertyChangingEventArgs(property));
					}
				}

				#endregion

				#region INotifyPropertyChanged Members

				// the private member
				PropertyChangedEventHandler _PropertyChanged;

				// public custom event accessor
				public event PropertyChangedEventHandler PropertyChanged
				{
					// thread-safe add handler
					add
					{
						var eventSource = _PropertyChanged;
						PropertyChangedEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangedEventHandler)Delegate.Combine(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}

					// thread-safe remove handler
					remove
					{
						var eventSource = _PropertyChanged;
						PropertyChangedEventHandler eventCopy;
						do
						{
							eventCopy = eventSource;
							var desired = (PropertyChangedEventHandler)Delegate.Remove(eventCopy, value);
							eventSource = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, desired, eventCopy);
						}
						while (eventSource != eventCopy);
					}
				}


				// raiser method
				protected virtual void OnPropertyChanged (string property)
				{
					var handler = _PropertyChanged;
					if (handler != null)
					{
						handler(this, new PropertyChangedEventArgs(property));
					}
				}

				#endregion

				#region SearchTerm

				private string searchTerm;

				[XmlAttribute("search")]
				public string SearchTerm
				{
					get
					{
						return this.searchTerm;
					}
					set
					{
						// Changing SearchTerm alone changes the hash only when Document is null.
						if (value != this.searchTerm)
						{
							this.OnPropertyChanging("SearchTerm");
							this.searchTerm = value;
							this.OnPropertyChanged("SearchTerm");
						}
					}
				}
				#endregion

				#region Type

				private string type;

				[XmlAttribute("type")]
				public string Type
				{
					get
					{
						return this.type;
					}
					set
					{
						if (value != this.type)
						{
							this.OnPropertyChanging("Type");
							this.type = value;
							this.OnPropertyChanged("Type");
						}
					}
				}
				#endregion

				#endregion

				#region ICloneable Members

				public object Clone()
				{
					// Rebuilds the context with the same three strings, passed in constructor
					// order.
					return new IndicatorItemContext(Document, SearchTerm, Type);
				}

				#endregion

				#region Overrides

				// compares to another object
				// returns true if the given object is equal to this one
				public override bool Equals(object obj)
				{
					// attempt to cast the obj
					var item = obj as IndicatorItemContext;

					// return false if the cast failed
					if (item == null)
					{
						// Null and objects of other types both end here. Otherwise all three
						// string fields must match by value.
						return false;
					}

					// compare the fields
					return Document == item.Document && SearchTerm == item.SearchTerm && Type == item.Type;
				}

				// gets a hash code for this instance
				public override int GetHashCode()
				{
					// dumb way to hash this object
					return Document == null && SearchTerm == null && Type == null ? 0 : (Document ?? SearchTerm ?? Type).GetHashCode();
				}

				#endregion

				/// <summary>
				/// This is a static field, not a const. It is read at run time and can be
				/// reassigned, which affects every reader.
				/// </summary>
				public static string MirConextType = "mir";
			}

			#endregion
		}
	}
}

namespace Quarizo.Model
{
	partial class IocIndicator
	{
		/// <summary>
		/// This member will be raised when the indicator's parameters change.
		/// </summary>
		public event EventHandler ParametersChanged;

		/// <summary>
		/// Call when <see cref="Parameters"/> collection change.
		/// </summary>
		protected virtual void OnParametersChanged()
		{
			// These are field-like events, separate from PropertyChanged. Listeners that watch
			// only PropertyChanged never hear about Parameters.
			var handler = ParametersChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// This member will be raised when the <see cref="Parameters"/> collection begin changing.
		/// </summary>
		public event EventHandler ParametersChanging;

		/// <summary>
		/// Call when <see cref="Parameters"/> collection begin change.
		/// </summary>
		protected virtual void OnParametersChanging()
		{
			var handler = ParametersChanging;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Starts null. Clone copies it element by element, and Equals ignores it.
		/// </summary>
		private List<IocTest.Parameter> parameters;

		/// <summary>
		/// Gets or sets the parameters related to this indicator.
		/// </summary>
		[XmlElement("param", Namespace="http://schemas.quarizo.com/2010/ioc/TR/")]
		public List<IocTest.Parameter> Parameters
		{
			get
			{
				return this.parameters;
			}
			set
			{
				// Raised on every assignment, including setting the same list again. Changes
				// inside the list raise nothing.
				this.OnParametersChanging();
				this.parameters = value;
				this.OnParametersChanged();
			}
		}

		#region IUniqueIdentity Members

		/// <summary>
		/// Backing field for the id. Clone copies it, and Equals ignores it.
		/// </summary>
		private string _UniqueIdentity;

		/// <summary>
		/// Gets or sets the unique ID.
		/// </summary>
		[XmlAttribute("id")]
		public string UniqueIdentity
		{
			get
			{
				return _UniqueIdentity;
			}
			set
			{
				// The value is stored before the subscriber check, so it is saved whether or not
				// anyone listens.
				_UniqueIdentity = value;

				// checking if there are event subscribers
				var handler = _PropertyChanged;
				// When there are listeners, the name is found by reflection on every set:
				// "set_UniqueIdentity" minus its first 4 characters gives "UniqueIdentity". Only
				// PropertyChanged fires, even for an unchanged value, and it uses the
				// _PropertyChanged field declared in the other part of this class.
				if (handler == null)
				{
					// quit if none
					return;
				}

				// getting the member name
				string memberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);

				// firing the event
				handler(this, new PropertyChangedEventArgs(memberName));
			}
		}

		#endregion
	}
}
