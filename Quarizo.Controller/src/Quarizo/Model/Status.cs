/*
 * Represents a status resource read from XML with root "status": a resource href and a sample time
 * as attributes, plus a list of named statusitem elements from which State is derived. Setters for
 * ResourceHref, SampleTime and Controller raise a Changing event before storing the value and a
 * Changed event after. UpdateAsync starts an UpdateStatusCommand that fetches a StatusList from
 * this status's Address through its controller and keeps the first entry. On completion the
 * handler unhooks itself and raises UpdateCompleted. The fetched Status arrives as a separate
 * object in the event arguments, and this instance's fields are not overwritten.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;
using Quarizo.Commands;
using Quarizo.Core;

namespace Quarizo.Model
{
    [DataFormat(VendorScopedSubType = "status")]
    [XmlRootAttribute("status")]
    public class Status : Identity, Quarizo.IUpdatableAsync
    {
		#region StatusItems

		/// <summary>
		/// Computed on first read from StatusItems; every item named "state" is visited, so the
		/// last such item wins. A found value is cached, and later changes to StatusItems are not
		/// reflected. While no match exists it stays null, and the scan repeats on each read.
		/// </summary>
		public string State
		{
			get
			{
				if (state == null)
				{
					if (this.StatusItems != null)
					{
						foreach (StatusItem si in this.StatusItems)
						{
							if (si.Name == StatusItem.State)
							{
								state = si.Value;
							}
						}
					}
				}
				return state;
			}
		}

        /// <summary>
        /// One statusitem element: name, context, times and perm come from XML attributes, and
        /// Value comes from the element's text.
        /// </summary>
        public class StatusItem
        {

            [XmlAttribute("name")]
            public string Name { get; set; }
            [XmlAttribute("context")]
            public string Context { get; set; }
            [XmlAttribute("created")]
            public DateTime Created { get; set; }
            [XmlAttribute("updated")]
            public DateTime Updated { get; set; }
            [XmlAttribute("perm")]
            public string Permanent { get; set; }

            [XmlText]
            public string Value { get; set; }

            public const string InputsPending = "inputs_pending";
            public const string InputsProcessed = "inputs_processed";
            public const string State = "state";
        }

		public class StatusItemList : List<StatusItem>
		{
			/// <summary>
			/// Returns the first item with the given name, compared exactly, or null when none
			/// matches.
			/// </summary>
			public StatusItem this[string name]
			{
				get
				{
					return Find(delegate(StatusItem thissi)
					{
						return thissi.Name == name;
					});
				}
			}

            // First one
            public string GetFirstValue(string name)
            {
                // Null is returned both when no item has the name and when the matching item's
                // text is null.
                StatusItem si = this[name];
                if (si != null)
                    return si.Value;
                else
                    return null;
            }

		}
		private string state = null;


		#endregion

		#region ResourceHref
		[XmlAttribute("resource")]
		public string ResourceHref
		{
			get { return this.resourceHref; }
			set
			{
				// Changing fires before the field is assigned and Changed after; both fire even
				// when the new value equals the old one.
				OnResourceHrefChanging();
				this.resourceHref = value;
				OnResourceHrefChanged();
			}
		}
		public event EventHandler ResourceHrefChanged;
		protected virtual void OnResourceHrefChanged()
		{
			if (ResourceHrefChanged != null)
				ResourceHrefChanged(this, EventArgs.Empty);
		}
		public event EventHandler ResourceHrefChanging;
		protected virtual void OnResourceHrefChanging()
		{
			if (ResourceHrefChanging != null)
				ResourceHrefChanging(this, EventArgs.Empty);
		}
		private string resourceHref;
		#endregion

		#region SampleTime
		[XmlAttribute("sampletime")]
		public DateTime SampleTime
		{
			get { return this.sampleTime; }
			set
			{
				OnSampleTimeChanging();
				this.sampleTime = value;
				OnSampleTimeChanged();
			}
		}
		public event EventHandler SampleTimeChanged;
		protected virtual void OnSampleTimeChanged()
		{
			if (SampleTimeChanged != null)
				SampleTimeChanged(this, EventArgs.Empty);
		}
		public event EventHandler SampleTimeChanging;
		protected virtual void OnSampleTimeChanging()
		{
			if (SampleTimeChanging != null)
				SampleTimeChanging(this, EventArgs.Empty);
		}
		private DateTime sampleTime;
		#endregion

		#region IRestClientSite Members

		#region Controller
		/// <summary>
		/// Excluded from XML and hidden from property browsers; it must be set before UpdateAsync,
		/// because the update fetches through this controller.
		/// </summary>
		[XmlIgnore]
        [Browsable(false)]
		public virtual IRestController Controller
		{
			get { return this.controller; }
			set
			{
				OnControllerChanging();
				this.controller = value;
				OnControllerChanged();
			}
		}
		public event EventHandler ControllerChanged;
		protected virtual void OnControllerChanged()
		{
			if (ControllerChanged != null)
				ControllerChanged(this, EventArgs.Empty);
		}
		public event EventHandler ControllerChanging;
		protected virtual void OnControllerChanging()
		{
			if (ControllerChanging != null)
				ControllerChanging(this, EventArgs.Empty);
		}
		private IRestController controller;
		#endregion

		#endregion

		#region StatusItems
		[XmlElement("statusitem")]
		public StatusItemList StatusItems
		{
			get { return statusItems; }
			set { statusItems = value; }
		}
		private StatusItemList statusItems;

		#endregion

		#region overridden from Object
		public override string ToString()
		{
		    return String.Format("{0}", State, SampleTime, ResourceHref);
		}
		#endregion

		#region Asynchronous update

		public event System.EventHandler UpdateCompleted;
		protected virtual void OnUpdateCompleted(UpdatedStatusAsyncEventArgs e)
		{
			// A handler's exception is written to debug output and then passed on to the caller of
			// OnUpdateCompleted.
			try
			{
				if (this.UpdateCompleted != null)
					UpdateCompleted(this, e);
			}
			catch (Exception ex)
			{
				Debug.Write(ex.ToString());
				throw ex;
			}
		}

		/// <summary>
		/// Update the status across a network
		/// </summary>
		public virtual void UpdateAsync()
		{
			// Defaults readThrough to false, which becomes the command's IgnoreCache.
			UpdateAsync(false);
		}

		public virtual void UpdateAsync(bool readThrough)
		{
            UpdateAsync(readThrough, CommandPriority.Normal);
        }

        public virtual void UpdateAsync(bool readThrough, CommandPriority priority)
        {
            // The command is given this object as UpdatedStatus, and InnerRun reads Address and
            // Controller from it; the handler is attached before StartRun so that completion is
            // observed.
            UpdateStatusCommand usc = new UpdateStatusCommand();
            usc.Controller = controller;
            usc.UpdatedStatus = this;
            usc.IgnoreCache = readThrough;
            usc.RunCompleted += new EventHandler(usc_RunCompleted);
            usc.StartRun();
        }

        void usc_RunCompleted(object sender, EventArgs e)
        {
            UpdateStatusCommand usc = (UpdateStatusCommand)sender;
            // A new delegate unhooks the handler because delegates to the same method on the same
            // instance compare equal; afterwards the command's event no longer refers back to this
            // Status.
            usc.RunCompleted -= new EventHandler(usc_RunCompleted);
            NotifyUpdateCompleted(sender, e);
        }

		/// <summary>
		/// Builds the event arguments from the finished command; if sender is not an
		/// UpdateStatusCommand, the cast failure is stored as the Exception and UpdateCompleted is
		/// still raised.
		/// </summary>
		public void NotifyUpdateCompleted(object sender, System.EventArgs e)
		{
            UpdatedStatusAsyncEventArgs ar = new UpdatedStatusAsyncEventArgs();
            try
            {
                UpdateStatusCommand usc = (UpdateStatusCommand)sender;
                ar.Exception = usc.Exception;
                ar.CollabContext = usc.CollabContext;
                // This is the Status fetched by the command, a different object from this
                // instance, or null when the fetch found no status.
                ar.UpdatedStatus = usc.UpdatedStatus;
            }
            catch (Exception exc)
            {
                ar.Exception = exc;
            }
            OnUpdateCompleted(ar);
        }
		#endregion

		#region Update

		public class UpdateStatusCommand : RestCommandBase
        {
            public UpdateStatusCommand()
			{
				StackTrace = new StackTrace();
            }

            /// <summary>
            /// Starts as a fresh Status; UpdateAsync replaces it with the status being updated, and
            /// InnerRun replaces it again with the fetched one.
            /// </summary>
            private Status updatedStatus = new Status();
            public Status UpdatedStatus
            {
                get { return updatedStatus; }
                set { updatedStatus = value; }
            }


            [DefaultValue(false)]
            public bool IgnoreCache
            {
                get { return ignoreCache; }
                set { ignoreCache = value; }
            }
            private bool ignoreCache = false;

            protected virtual object Download(Status resStatus)
            {
                object result = null;
                try
                {
                    if (!string.IsNullOrEmpty(resStatus.Address))
                        result = Controller.Get(resStatus.Address, IgnoreCache, typeof(StatusList));
                    return result;
                }
                catch (Exception e)
                {
                    Debug.WriteLine(string.Format("Download [{0}] {1}", resStatus.Address, e.ToString()));
                    return null;
                }
            }

            protected override void InnerRun()
            {
                try
                {
                    // Uses the controller of the Status being updated, not the command's own
                    // Controller, and honours IgnoreCache.
                    StatusList res = (StatusList)UpdatedStatus.Controller.Get(this.UpdatedStatus.Address, IgnoreCache, typeof(StatusList));
                    // Only the first entry of the response is kept; a null or empty result sets
                    // UpdatedStatus to null and raises an error.
                    if ((res != null && res.Count > 0))
                    {
                        this.UpdatedStatus = res[0];
                    }
                    else
                    {
                        this.UpdatedStatus = null;
                        throw new ApplicationException("Resultset doesn't contain status");
                    }
                }
                catch (Exception e)
                {
                    // When SuppressRunException is set, the error is swallowed here and
                    // UpdatedStatus may be left null; otherwise it propagates out of InnerRun.
                    if (!this.SuppressRunException) throw e;
                }
            }
        }
		#endregion

	}

	/// <summary>
	/// Response wrapper with XML root "statusResponses"; InnerRun asks the controller for this
	/// type.
	/// </summary>
	[XmlRoot("statusResponses")]
    public class StatusList : XmlList<Status>
    {
    }
}
