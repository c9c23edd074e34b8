/*
 * Holds the options for importing indicators through a controller connection, on top of the
 * connection details from ControllerConnectionInfo. Each property setter stores its value and then
 * raises a change notification whose name is taken from the setter's own method name. The instance
 * listens to its own notifications for two purposes: to keep Replace, ForceReplace and
 * SkipExisting mutually exclusive, and to fill empty label texts from configured formats once
 * ImportDate is set. GetDefault builds a ready-to-use instance from the ControllerImport settings.
 */
using System;
using System.Net;
using System.Reflection;

namespace Quarizo
{
    public class ControllerImportInfo : ControllerConnectionInfo
    {
        public ControllerImportInfo()
            : base()
        {
            // The handler is attached before the flags are assigned, so SkipExisting = true
            // already passes through the exclusivity handler. With Replace and ForceReplace both
            // starting false, that pass changes nothing.
            this.PropertyChanged += ControllerImportInfo_PropertyChanged;
            this.SkipExisting = true;
            this.ApplyLabelOnCollision = false;
            this.ApplyLabelOnImport = true;
        }

        #region Members related to indicators with the same identity
        /// <summary>
        /// This name is static, so it is shared by every instance and computed once, on the first
        /// assignment to Replace by any instance.
        /// </summary>
        private static string _ReplaceMemberName = null;

        private bool _Replace = false;

        public virtual bool Replace
        {
            get { return this._Replace; }
            set
            {
                // The field is written before the notification is raised, so handlers read the new
                // value. The notification fires even when the value is unchanged.
                this._Replace = value;

                if (ControllerImportInfo._ReplaceMemberName == null)
                {
                    // Inside the setter, the current method is named "set_Replace", and removing
                    // the first four characters yields "Replace". That is the string the "Replace"
                    // case in ControllerImportInfo_PropertyChanged matches, so renaming the
                    // property also renames the event and breaks that case.
                    ControllerImportInfo._ReplaceMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ReplaceMemberName);
            }
        }

        private static string _ForceReplaceMemberName = null;

        private bool _ForceReplace = false;

        public virtual bool ForceReplace
        {
            get { return this._ForceReplace; }

            set
            {
                // As with Replace, setting ForceReplace to true clears Replace and SkipExisting
                // through the change handler.
                this._ForceReplace = value;

                if (ControllerImportInfo._ForceReplaceMemberName == null)
                {
                    ControllerImportInfo._ForceReplaceMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ForceReplaceMemberName);
            }
        }

        public static string DefaultCollisionLabelFormat
        {
            // In ControllerImportInfo_PropertyChanged, this format string is passed to
            // string.Format with ImportDate as argument {0}.
            get { return Quarizo.Properties.ControllerImport.Default.CollisionLabelFormat; }
        }

        public static string DefaultImportedLabelFormat
        {
            get { return Quarizo.Properties.ControllerImport.Default.ImportedLabelFormat; }
        }

        public static ControllerImportInfo GetDefault()
        {
            // The object initializer runs after the constructor, so the handler is already
            // attached. Setting ImportDate here fills CollisionLabelText and ImportedLabelText
            // from the default formats, because both are still null. The credential carries only
            // the configured user name with an empty password.
            var info = new ControllerImportInfo()
            {
                ControllerUri = new Uri(Quarizo.Properties.ControllerImport.Default.ControllerUri),
                Credentials = new NetworkCredential(Quarizo.Properties.ControllerImport.Default.UserName, string.Empty),
                ImportDate = DateTime.UtcNow,
            };

            return info;
        }

        /// <summary>
        /// Clearing a flag only ever sets it to false, and a false value is ignored by its own
        /// case, so the nested notifications stop after one level. For example, Replace = true sets
        /// ForceReplace = false and SkipExisting = false, and both of those re-entries do nothing.
        /// Setting any flag to false touches no other flag, so all three can end up false.
        /// </summary>
        private void ControllerImportInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ImportDate":
                    // Only empty texts are filled. A text the caller has set survives later
                    // ImportDate changes, and a text filled once is not refreshed when ImportDate
                    // changes again.
                    if (string.IsNullOrEmpty(this.CollisionLabelText)) this.CollisionLabelText = string.Format(DefaultCollisionLabelFormat, this.ImportDate);
                    if (string.IsNullOrEmpty(this.ImportedLabelText)) this.ImportedLabelText = string.Format(DefaultImportedLabelFormat, this.ImportDate);
                    break;

                case "Replace":
                    // Ensure Replace is exclusive of other Replace-able options
                    if (this.Replace)
                    {
                        // Both other options are cleared so that at most one of Replace,
                        // ForceReplace and SkipExisting stays true.
                        this.ForceReplace = false;
                        this.SkipExisting = false;
                    }
                    break;

                case "ForceReplace":
                    // Ensure ForceReplace is exclusive of other Replace-able options
                    if (this.ForceReplace)
                    {
                        this.Replace = false;
                        this.SkipExisting = false;
                    }
                    break;

                case "SkipExisting":
                    // Ensure SkipExisting is exclusive of other Replace-able options
                    if (this.SkipExisting)
                    {
                        // Turning SkipExisting on clears both replacing modes. The constructor
                        // relies on this by starting with SkipExisting set.
                        this.Replace = false;
                        this.ForceReplace = false;
                    }
                    break;
            }
        }
        #endregion

        #region Members that apply to any indicator
        private static string _ImportDateMemberName = null;

        /// <summary>
        /// Until it is set, this holds default(DateTime). GetDefault assigns the current UTC time.
        /// </summary>
        private DateTime _ImportDate;

        public virtual DateTime ImportDate
        {
            get { return this._ImportDate; }
            set
            {
                this._ImportDate = value;

                if (ControllerImportInfo._ImportDateMemberName == null)
                {
                    ControllerImportInfo._ImportDateMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ImportDateMemberName);
            }
        }

        private static string _SkipExistingMemberName = null;

        /// <summary>
        /// The field defaults to false, but the constructor sets the property to true, which also
        /// raises its notification.
        /// </summary>
        private bool _SkipExisting;

        public virtual bool SkipExisting
        {
            get { return this._SkipExisting; }
            set
            {
                this._SkipExisting = value;

                if (ControllerImportInfo._SkipExistingMemberName == null)
                {
                    ControllerImportInfo._SkipExistingMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._SkipExistingMemberName);
            }
        }

        private static string _ImportedLabelTextMemberName = null;

        private string _ImportedLabelText;

        /// <summary>
        /// The label value to be applied to the 'quarizo_imported' label, or whatever the user has configured the controller to call the label
        /// </summary>
        /// <remarks>May be null</remarks>
        public virtual string ImportedLabelText
        {
            get { return this._ImportedLabelText; }
            set
            {
                // Null is accepted here. A null or empty value is refilled from
                // DefaultImportedLabelFormat only the next time ImportDate is assigned.
                this._ImportedLabelText = value;

                if (ControllerImportInfo._ImportedLabelTextMemberName == null)
                {
                    ControllerImportInfo._ImportedLabelTextMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ImportedLabelTextMemberName);
            }
        }

        private static string _ApplyLabelOnImportMemberName = null;

        private bool _ApplyLabelOnImport;

        public virtual bool ApplyLabelOnImport
        {
            get { return this._ApplyLabelOnImport; }
            set
            {
                // This flag is independent of the exclusivity rules; the constructor sets it to
                // true.
                this._ApplyLabelOnImport = value;

                if (ControllerImportInfo._ApplyLabelOnImportMemberName == null)
                {
                    ControllerImportInfo._ApplyLabelOnImportMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ApplyLabelOnImportMemberName);
            }
        }

        private static string _ApplyLabelOnCollisionMemberName = null;

        private bool _ApplyLabelOnCollision;

        public virtual bool ApplyLabelOnCollision
        {
            get { return this._ApplyLabelOnCollision; }
            set
            {
                // This flag is independent of the exclusivity rules; the constructor sets it to
                // false.
                this._ApplyLabelOnCollision = value;

                if (ControllerImportInfo._ApplyLabelOnCollisionMemberName == null)
                {
                    ControllerImportInfo._ApplyLabelOnCollisionMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._ApplyLabelOnCollisionMemberName);
            }
        }

        private static string _CollisionLabelTextMemberName = null;

        private string _CollisionLabelText;

        /// <summary>
        /// The label value to be applied to indicators that collide on a given import
        /// </summary>
        /// <remarks>May be null</remarks>
        public virtual string CollisionLabelText
        {
            get { return this._CollisionLabelText; }
            set
            {
                // Null is accepted here. A null or empty value is refilled from
                // DefaultCollisionLabelFormat only when ImportDate is next assigned.
                this._CollisionLabelText = value;

                if (ControllerImportInfo._CollisionLabelTextMemberName == null)
                {
                    ControllerImportInfo._CollisionLabelTextMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._CollisionLabelTextMemberName);
            }
        }

        private static string _BackupBeforeReplaceMemberName = null;

        private bool _BackupBeforeReplace;

        /// <summary>
        /// Indicates a backup copy should be made of an indicator before Replace (overwriting) it
        /// </summary>
        public virtual bool BackupBeforeReplace
        {
            get { return this._BackupBeforeReplace; }
            set
            {
                // The change handler has no case for this flag, so it stays as set regardless of
                // whether Replace or ForceReplace is on.
                this._BackupBeforeReplace = value;

                if (ControllerImportInfo._BackupBeforeReplaceMemberName == null)
                {
                    ControllerImportInfo._BackupBeforeReplaceMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._BackupBeforeReplaceMemberName);
            }
        }

        private static string _BackupDirMemberName = null;

        private string _BackupDir;

        public virtual string BackupDir
        {
            get { return this._BackupDir; }
            set
            {
                // The path is stored as given, with no check that it exists or that
                // BackupBeforeReplace is set.
                this._BackupDir = value;

                if (ControllerImportInfo._BackupDirMemberName == null)
                {
                    ControllerImportInfo._BackupDirMemberName = MethodInfo.GetCurrentMethod().Name.Remove(0, 4); // e.g. set_XmlVersion.
                }
                this.NotifyPropertyChanged(ControllerImportInfo._BackupDirMemberName);
            }
        }
        #endregion
    }
}
