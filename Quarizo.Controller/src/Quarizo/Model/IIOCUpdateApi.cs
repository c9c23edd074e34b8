using System;

namespace Quarizo.Model
{
    // IndicatorStatus is used to display the status of the V2 IOC. For example
    // the indicator already exists in the database OR the indicator does not
    // exist in the database.
    public class IndicatorStatus : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {
        /// <summary>
        /// Text is never set directly by the constructor; it is filled in as a side effect of
        /// setting ImportStatus.
        /// </summary>
        private string text;
        private ImportStatus importStatus;

        #region [INotifyPropertyChanging implementation]

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Fires the PropertyChanging event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanging(string property)
        {
            // Raising with no subscribers would throw a NullReferenceException, so the event is
            // checked first.
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
            }
        }
        #endregion

        #region [INotifyPropertyChanged implementation]

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanged(string property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion

        public IndicatorStatus(ImportStatus status)
        {
            // The handler must be attached before ImportStatus is assigned, or the first
            // assignment would not fill in Text.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(IndicatorStatus_PropertyChanged);
            // Going through the property raises PropertyChanged, which routes to
            // OnImportStatusChanged and sets Text.
            this.ImportStatus = status;
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // PropertyChanging is raised before the field changes, so listeners can still read
                // the old value.
                this.OnPropertyChanging("Text");
                this.text = value;
                this.OnPropertyChanged("Text");
            }
        }

        public ImportStatus ImportStatus
        {
            get
            {
                return importStatus;
            }
            set
            {
                OnPropertyChanging("ImportStatus");
                importStatus = value;
                OnPropertyChanged("ImportStatus");
            }
        }

        /// <summary>
        /// The class listens to its own PropertyChanged so that Text is kept in step with
        /// ImportStatus.
        /// </summary>
        private void IndicatorStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only ImportStatus changes recompute Text; a change to Text itself is ignored
                // here, which stops an endless loop.
                case "ImportStatus":
                    this.OnImportStatusChanged();
                    break;
            }
        }

        private void OnImportStatusChanged()
        {
            // A status with no case below leaves Text holding its previous value, or null if none
            // was ever set.
            switch (this.ImportStatus)
            {
                case Quarizo.Model.ImportStatus.Existing:
                    this.Text = "This indicator exists in the database";
                    break;

                case Quarizo.Model.ImportStatus.New:
                    this.Text = "This indicator does not exist in the database";
                    break;
            }
        }
    }

    // IndicatorAction is used to display the appropriate import action for the
    // indicator. A new V2 indicator can be ADDED. An indicator that exists in 
    // the database can be REPLACED with the a new one. Or the indicator 
    // can be SKIPPED all together.
    public class IndicatorAction : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {
        /// <summary>
        /// As with IndicatorStatus, Text is derived from ImportAction whenever the action changes.
        /// </summary>
        private string text;
        private ImportAction importAction;

        #region [INotifyPropertyChanging implementation]

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Fires the PropertyChanging event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanging(string property)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
            }
        }
        #endregion

        #region [INotifyPropertyChanged implementation]

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanged(string property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion

        public IndicatorAction(ImportAction action)
        {
            // The handler is attached before ImportAction is set so the first assignment already
            // produces Text.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(IndicatorAction_PropertyChanged);
            this.ImportAction = action;
        }
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.OnPropertyChanging("Text");
                this.text = value;
                this.OnPropertyChanged("Text");
            }
        }

        public ImportAction ImportAction
        {
            get
            {
                return importAction;
            }
            set
            {
                OnPropertyChanging("ImportAction");
                importAction = value;
                OnPropertyChanged("ImportAction");
            }
        }

        private void IndicatorAction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ImportAction":
                    this.OnImportActionChanged();
                    break;
            }
        }

        private void OnImportActionChanged()
        {
            // An action with no matching case leaves Text as it was.
            switch (this.ImportAction)
            {
                case Quarizo.Model.ImportAction.Add:
                    this.Text = "This action will create a new indicator database.";
                    break;

                case Quarizo.Model.ImportAction.Replace:
                    this.Text = "This action will replace the existing indicator in the database.";
                    break;

                case Quarizo.Model.ImportAction.Skip:
                    this.Text = "This action will not import the indicator to the database";
                    break;
            }
        }
    }

    // IndicatorSupport defines whether the indicator is editable. A 2.0 indicator
    // that compies to the OpenIOC 1.0 schema can be fully supported and editable.
    // If the indicator takes advantage of the advanced features in OpenIOC 1.1 the
    // indicator will be considered ReadOnly.
    public class IndicatorSupport : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {
        private string text;
        /// <summary>
        /// The field starts at Full, but the constructor always overwrites it through the property.
        /// </summary>
        private ImportSupport importSupport = ImportSupport.Full;

        #region [INotifyPropertyChanging implementation]

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Fires the PropertyChanging event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanging(string property)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
            }
        }
        #endregion IndicatorSupport

        #region [INotifyPropertyChanged implementation]

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanged(string property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion IndicatorSupport

        public IndicatorSupport(ImportSupport importSupport)
        {
            // Attaching first means the assignment on the next line raises the event that sets
            // Text.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(IndicatorSupport_PropertyChanged);
            this.ImportSupport = importSupport;
        }
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.OnPropertyChanging("Text");
                this.text = value;
                this.OnPropertyChanged("Text");
            }
        }

        public ImportSupport ImportSupport
        {
            get
            {
                return importSupport;
            }
            set
            {
                OnPropertyChanging("ImportSupport");
                importSupport = value;
                OnPropertyChanged("ImportSupport");
            }
        }

        private void IndicatorSupport_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ImportSupport":
                    this.OnImportSupportChanged();
                    break;
            }
        }

        private void OnImportSupportChanged()
        {
            // A value outside these three cases leaves Text unchanged.
            switch (this.ImportSupport)
            {
                case Quarizo.Model.ImportSupport.None:
                    this.Text = "This indicator is not supported";
                    break;

                case Quarizo.Model.ImportSupport.Full:
                    this.Text = "This indicator is fully supported and editable";
                    break;

                case Quarizo.Model.ImportSupport.ReadOnly:
                    this.Text = "This indicator is read only and not editable";
                    break;
            }
        }
    }

    // ImportIndicatorSignature is used as a final collection of OpenIOC 2.0 signatures
    // after examining the existing indicator database. This will be displayed in the UI and
    // verified by the user before the indicators are imported into the database.
    // IndicatorStatus, IndicatorSupport & IndicatorAction are all used to give user feedback
    // for this signature.
    public class ImportIndicatorSignature : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {
        /// <summary>
        /// Every signature starts as New, Full and Add, and each of these sub-objects fills in its
        /// own Text on construction.
        /// </summary>
        private IndicatorStatus staus = new IndicatorStatus(ImportStatus.New);
        private IndicatorSupport support = new IndicatorSupport(ImportSupport.Full);
        private IndicatorAction action = new IndicatorAction(ImportAction.Add);
        private IOCDatabase.Signature importSignature;

        #region [INotifyPropertyChanging implementation]

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Fires the PropertyChanging event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanging(string property)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
            }
        }
        #endregion

        #region [INotifyPropertyChanged implementation]

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected virtual void OnPropertyChanged(string property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion

        public IOCDatabase.Signature ImportSignature
        {
            get
            {
                return importSignature;
            }
            set
            {
                OnPropertyChanging("ImportSignature");
                importSignature = value;
                OnPropertyChanged("ImportSignature");
            }
        }

        public IndicatorStatus Status
        {
            get
            {
                return this.staus;
            }
            set
            {
                this.OnPropertyChanging("Status");
                // Replacing the whole IndicatorStatus raises Status; changes inside it are raised
                // only by the IndicatorStatus itself.
                this.staus = value;
                this.OnPropertyChanged("Status");
            }
        }

        public IndicatorSupport Support
        {
            get
            {
                return support;
            }
            set
            {
                OnPropertyChanging("Support");
                support = value;
                OnPropertyChanged("Support");
            }
        }

        public IndicatorAction Action
        {
            get
            {
                return action;
            }
            set
            {
                OnPropertyChanging("Action");
                action = value;
                OnPropertyChanged("Action");
            }
        }
    }

    // An observable collection of import signatures that is defined by
    // the XSD in OpenIOC 2.0.
    public class ImportIndicatorSignatureList : System.Collections.ObjectModel.ObservableCollection<ImportIndicatorSignature>
    {
        public ImportIndicatorSignatureList()
        { }
    }
}
