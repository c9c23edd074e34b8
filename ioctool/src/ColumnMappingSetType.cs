using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{
    /// <summary>
    /// This data structure contains one or more column mapping sets.
    /// It is used to serialize/deserialize all the available column
    /// mapping sets.
    /// </summary>
    public class ColumnMappingSetCollection
    {
        /// <summary>
        /// Gets or sets the column mapping sets.
        /// </summary>
        public List<ColumnMappingSet> Sets { get; set; } 
    }

    /// <summary>
    /// This data structure represents a set of how excel columns are used
    /// to create IOC terms.
    /// </summary>
    public class ColumnMappingSet : INotifyPropertyChanged
    {
        

        #region public properties
        /// <summary>
        /// Gets or sets the column mapping set title.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.String Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
                // The event fires on every assignment, even when the value is unchanged.
                if ((this.PropertyChanged != null))
                {
                    if ((_TitleMemberName == null))
                    {
                        // The event name comes from the setter's method name: "set_Title" minus
                        // its first four characters gives "Title". It is cached in a static field
                        // shared by all instances and computed only once a handler is attached.
                        // Renaming the property renames the event argument too.
                        _TitleMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_TitleMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _TitleMemberName;
        private global::System.String _Title;

        /// <summary>
        /// Gets or sets the last modified time of this mapping set.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.Nullable<global::System.DateTime> LastModified
        {
            get
            {
                return this._LastModified;
            }
            set
            {
                this._LastModified = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_LastModifiedMemberName == null))
                    {
                        // Same derivation: "set_LastModified" becomes "LastModified".
                        _LastModifiedMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_LastModifiedMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _LastModifiedMemberName;
        private global::System.Nullable<global::System.DateTime> _LastModified;

        /// <summary>
        /// Gets or sets the list of column name to term mappings.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual List<global::Quarizo.ColumnMapping> Mappings
        {
            get
            {
                return this._Mappings;
            }
            set
            {
                this._Mappings = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_MappingsMemberName == null))
                    {
                        _MappingsMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_MappingsMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _MappingsMemberName;
        private List<global::Quarizo.ColumnMapping> _Mappings;

        /// <summary>
        /// Gets or sets the select clause to use when reading IOC terms.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.String SelectClause
        {
            get
            {
                return this._SelectClause;
            }
            set
            {
                this._SelectClause = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_SelectClauseMemberName == null))
                    {
                        _SelectClauseMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_SelectClauseMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _SelectClauseMemberName;
        private global::System.String _SelectClause;

        /// <summary>
        /// Gets or sets the where clause to use when reading IOC terms.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public virtual global::System.String WhereClause
        {
            get
            {
                return this._WhereClause;
            }
            set
            {
                this._WhereClause = value;
                if ((this.PropertyChanged != null))
                {
                    if ((_WhereClauseMemberName == null))
                    {
                        _WhereClauseMemberName = System.Reflection.MethodBase.GetCurrentMethod().Name.Remove(0, 4);
                    }
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(_WhereClauseMemberName);
                    this.PropertyChanged(this, e);
                }
            }
        }
        private static string _WhereClauseMemberName;
        private global::System.String _WhereClause;
        #endregion

        public ColumnMappingSet()
        {
            // New instances start with the current UTC time until LastModified is assigned. No
            // handler can be attached yet, so no event fires here.
            LastModified = DateTime.UtcNow;
        }

        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        public override int GetHashCode()
        {
            // Hashing uses Title alone, which Equals also requires to match. A null Title hashes
            // to 0.
            if (Title == null) return 0;

            return Title.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ColumnMappingSet castObj = obj as ColumnMappingSet;
            if (castObj == null) return false;

            return this.Title == castObj.Title &&
                CollectionUtils.CollectionsEqual(this.Mappings, castObj.Mappings);
        }
    }

    /// <summary>
    /// This data structure is used to map an excel column to an IOC term. Each
    /// object of this class corresponds to an excel column.
    /// </summary>
    public class ColumnMapping
    {
        /// <summary>
        /// Skip comes first with value 0, so it is the Action of a newly created ColumnMapping.
        /// </summary>
        public enum MappingAction
        {
            Skip,
            CreateIndicatorItem,
            CreateAndIndicator,
            CreateOrIndicator,
            SetComment
        }

        public MappingAction Action { get; set; }
        
        /// <summary>
        /// Gets or sets the excel column name.
        /// </summary>
        public string SourceColumnName { get; set; }

        /// <summary>
        /// Gets or sets the IOC term to which excel values get mapped.
        /// </summary>
        public string TargetTermText { get; set; }

        /// <summary>
        /// Gets or sets the string format used to produce the term value.
        /// </summary>
        public string StringFormat { get; set; }

        /// <summary>
        /// If action==SetComment, the comment column names. The other columns
        /// in the collection joined with a space is used as the comment value.
        /// </summary>
        public List<string> CommentColumnNames { get; set; }

        /// <summary>
        /// If action==SetComment, a string format applied each comment column or null.
        /// </summary>
        public string CommentStringFormat { get; set; }

        /// <summary>
        /// If a condition is specified, the column will be skipped unless the
        /// condition is true. The only currently supported condition is isnull
        /// which indicates that the preceding column must be null.
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Set to string to enforce condition-value, int to indicate invalid condition-value.
        /// Leave unset to indicate there is no condition-value. Only applies if Condition != null.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Every property takes part, including the CommentColumnNames collection.
        /// </summary>
        public override bool Equals(object obj)
        {
            ColumnMapping castObj = obj as ColumnMapping;
            if (castObj == null) return false;

            return this.Action == castObj.Action &&
                   this.CommentStringFormat == castObj.CommentStringFormat &&
                   this.Condition == castObj.Condition &&
                   this.ContentType == castObj.ContentType &&
                   this.SourceColumnName == castObj.SourceColumnName &&
                   this.StringFormat == castObj.StringFormat &&
                   this.TargetTermText == castObj.TargetTermText &&
                   CollectionUtils.CollectionsEqual(this.CommentColumnNames, castObj.CommentColumnNames);
        }
    }
}
