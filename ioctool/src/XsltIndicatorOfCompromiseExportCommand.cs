/*
 * Exports a list of indicators by serializing each one to XML and passing it through an XSLT file,
 * with all output going to one shared writer. Run records the outcome in Result, as true or as the
 * caught exception, and then raises RunCompleted, so listeners read the outcome from Result or
 * Exception rather than from a thrown error. Each bindable property raises PropertyChanged with
 * its own name when it is set. CheckRequirements is separate from Run and checks only Settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quarizo.Model;

namespace Quarizo
{
    public class XsltIndicatorOfCompromiseExportCommand : IIocListExportCommand
    {
        #region public properties
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.Collections.Specialized.NameValueCollection Settings
        {
            get
            {
                return this._Settings;
            }
            set
            {
                this._Settings = value;
                // Notification is skipped when nothing is subscribed, so the member-name cache
                // below stays unset until the first set that has a listener.
                if ((this.PropertyChanged != null))
                {
                    if ((_SettingsMemberName == null))
                    {
                        // Inside this setter the current method is named set_Settings, and
                        // removing its first four characters gives Settings, which becomes the
                        // PropertyName. The name is cached in a static field, so it is worked out
                        // once for the class and shared by every instance.
                        _SettingsMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_SettingsMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _SettingsMemberName;
        private global::System.Collections.Specialized.NameValueCollection _Settings;

        [System.ComponentModel.Bindable(true)]
        public virtual global::System.IO.StreamWriter OutputStream
        {
            get
            {
                return this._OutputStream;
            }
            set
            {
                this._OutputStream = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_OutputStreamMemberName == null))
                    {
                        // Same naming step as Settings: set_OutputStream becomes OutputStream.
                        _OutputStreamMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_OutputStreamMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _OutputStreamMemberName;
        private global::System.IO.StreamWriter _OutputStream;

        [System.ComponentModel.Bindable(true)]
        public virtual global::System.Collections.Generic.IList<global::Quarizo.Model.IndicatorOfCompromise> IocsToExport
        {
            get
            {
                return this._IocsToExport;
            }
            set
            {
                this._IocsToExport = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_IocsToExportMemberName == null))
                    {
                        _IocsToExportMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_IocsToExportMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _IocsToExportMemberName;
        private global::System.Collections.Generic.IList<global::Quarizo.Model.IndicatorOfCompromise> _IocsToExport;
        #endregion
        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IRunnable Members

        /// <summary>
        /// Throws ArgumentNullException naming Settings when it is unset. Run does not call this,
        /// and IocsToExport, XsltPath and OutputStream, which Run reads, are not checked here.
        /// </summary>
        public void CheckRequirements()
        {
            if (this.Settings == null)
            {
                throw new ArgumentNullException("Settings");
            }
        }
        #endregion

        #region ICommand Members
        /// <summary>
        /// Raised once at the end of every Run, after Result holds either true or the caught
        /// exception.
        /// </summary>
        public event EventHandler RunCompleted;

        private object _Result;

        /// <summary>
        /// Null after a successful Run, because Result then holds the boolean true rather than an
        /// exception.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public Exception Exception { get { return this.Result as Exception; } }

        /// <summary>
        /// Null before Run. After Run it holds true, or the exception that stopped the export.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual object Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_ResultMemberName == null))
                    {
                        _ResultMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_ResultMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _ResultMemberName;

        [System.ComponentModel.Bindable(true)]
        public virtual global::System.String XsltPath
        {
            get
            {
                return this._XsltPath;
            }
            set
            {
                this._XsltPath = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_XsltPathMemberName == null))
                    {
                        _XsltPathMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_XsltPathMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _XsltPathMemberName;
        private global::System.String _XsltPath;

        /// <summary>
        /// Passed unchanged to every transform call, one call per indicator.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.String XsltParameters
        {
            get
            {
                return this._XsltParameters;
            }
            set
            {
                this._XsltParameters = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_XsltParametersMemberName == null))
                    {
                        _XsltParametersMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_XsltParametersMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _XsltParametersMemberName;
        private global::System.String _XsltParameters;

        public void Run()
        {
            try
            {
                // A failure on one indicator stops the loop. Output already written for earlier
                // indicators stays in OutputStream, and Result holds the exception.
                foreach (var ioc in IocsToExport)
                {
                    // Each indicator is serialized and re-read through its own reader, so each
                    // transform call receives exactly one indicator's XML.
                    string iocXmlString = global::Quarizo.Xml.SerializeToString(ioc);
                    System.Xml.XmlReader xr = 
                        System.Xml.XmlReader.Create(new System.IO.StringReader(iocXmlString));
                    global::Quarizo.Xsl.Transform(XsltPath, xr, OutputStream, XsltParameters);
                }
                Result = true;
            }
            catch (Exception ex)
            {
                // Every exception is stored here instead of being propagated, including the
                // null-list case, so callers must inspect Result or Exception to learn of a
                // failure.
                Result = ex;
            }
            // Raised outside the try block, so listeners are notified on both success and failure.
            // An exception thrown by a handler reaches the caller of Run.
            if (RunCompleted != null) RunCompleted(this, EventArgs.Empty);
        }
        #endregion
    }
}
