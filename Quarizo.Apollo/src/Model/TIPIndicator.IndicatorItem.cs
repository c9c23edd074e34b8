/*
 * Defines the leaf of an indicator tree: an IndicatorItem pairs a condition string with a Context
 * (document, search term and type, all XML attributes) and a Content (a type attribute and a text
 * value), plus an optional comment. All three classes share one setter pattern: return early when
 * the new value equals the old one, otherwise raise PropertyChanging, store the value and raise
 * PropertyChanged. Equals compares field values. Clone builds a fresh instance, and IndicatorItem
 * also clones its Context and Content so the copy shares no mutable parts with the source. The
 * classes are nested inside the partial TIPIndicator, which holds lists of these items.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    public partial class TIPIndicator
    {
        #region Parts

        public class IndicatorItem : System.ICloneable, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
        {
            /// <summary>
            /// Known values for Condition. The setter accepts any string and does not check it
            /// against these, and Equals compares them case-sensitively.
            /// </summary>
            public const string IsCondition = "is";
            public const string IsNotCondition = "isnot";
            public const string ContainsCondition = "contains";
            public const string ContainsNotCondition = "containsnot";

            /// <summary>
            /// Backing fields start null, so a new IndicatorItem has no condition, context, content
            /// or comment until they are set or deserialized.
            /// </summary>
            private string condition;
            private IndicatorItemContext _localcontext;
            private IndicatorItemContent _localcontent;
            private string comment;

            #region INotify implementation
            public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
            /// <summary>
            /// Raises PropertyChanging only when at least one handler is attached; with none, the
            /// call does nothing. Setters call it before the field changes, so handlers still see
            /// the old value.
            /// </summary>
            protected virtual void OnPropertyChanging(string property)
            {
                if (this.PropertyChanging != null)
                    this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
            }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raised after the field is stored, so handlers read the new value.
            /// </summary>
            protected virtual void OnPropertyChanged(string property)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
            #endregion

            [XmlAttribute("condition")]
            public string Condition
            {
                get
                {
                    return condition;
                }
                set
                {
                    // String == compares contents, so assigning the same text again raises no
                    // events, and assigning null over null is also a no-op.
                    if (value == condition) return;
                    this.OnPropertyChanging("Condition");
                    condition = value;
                    this.OnPropertyChanged("Condition");
                }
            }

            [XmlElement("Context")]
            public IndicatorItemContext Context
            {
                get
                {
                    return _localcontext;
                }
                set
                {
                    // These types do not overload ==, so this is a reference check. Assigning a
                    // different Context instance that is Equals to the current one still raises
                    // both events.
                    if (value == _localcontext) return;
                    OnPropertyChanging("Context");
                    _localcontext = value;
                    OnPropertyChanged("Context");
                }
            }
            [XmlElement("Content")]
            public IndicatorItemContent Content
            {
                get
                {
                    return _localcontent;
                }
                set
                {
                    if (value == _localcontent) return;
                    OnPropertyChanging("Content");
                    _localcontent = value;
                    OnPropertyChanged("Content");
                }
            }
            [XmlElement("Comment")]
            public string Comment
            {
                get
                {
                    return comment;
                }
                set
                {
                    if (value == comment) return;
                    OnPropertyChanging("Comment");
                    comment = value;
                    OnPropertyChanged("Comment");
                }
            }

            #region Equality & Performance

            /// <summary>
            /// Indicates whether this instance and a specified object are equal.
            /// </summary>
            /// <param name="obj">The object to compare to the current instance.</param>
            /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                // A null argument, or one that is not an IndicatorItem, yields false.
                IndicatorItem other = obj as IndicatorItem;
                if (other == null) return false;
                // Comment and Condition use ordinal string equality. Content and Context go
                // through object.Equals, which treats two nulls as equal and one null as unequal,
                // and otherwise calls the nested class's value-based Equals.
                return this.Comment == other.Comment
                 && this.Condition == other.Condition
                 && object.Equals(this.Content, other.Content)
                 && object.Equals(this.Context, other.Context);
            }

            /// <summary>
            /// N/A (we shouldn't be using hashes with this object)
            /// </summary>
            /// <returns>The object's hash code.</returns>
            public override int GetHashCode()
            {
                // Returns the identity hash from object, which does not depend on the four fields
                // compared in Equals.
                return base.GetHashCode();
            }

            #endregion



            #region Parts
            /// <summary>
            /// Describes where the item looks. It is serialized as a Context element whose three
            /// properties are attributes, as in &lt;Context document="..." search="..."
            /// type="..."/&gt;.
            /// </summary>
            public class IndicatorItemContext : System.ICloneable, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
            {
                /// <summary>
                /// A value available for Type; nothing here enforces it.
                /// </summary>
                public const string MirConextType = "mir";

                private string _document;
                private string _search;
                private string _type;

                /// <summary>
                /// XmlSerializer needs this parameterless constructor: it creates the object first
                /// and then sets each attribute property.
                /// </summary>
                public IndicatorItemContext() { }
                /// <summary>
                /// Assigns through the setters. No handler can be attached yet, so the events reach
                /// nobody, and null arguments leave the fields null through the early return.
                /// </summary>
                public IndicatorItemContext(string document, string search, string type)
                {
                    Document = document;
                    SearchTerm = search;
                    Type = type;
                }
                [XmlAttribute("document")]
                public string Document
                {
                    get
                    {
                        return _document;
                    }
                    set
                    {
                        if (value == _document) return;
                        OnPropertyChanging("Document");
                        _document = value;
                        OnPropertyChanged("Document");
                    }
                }


                #region INotify implementation
                /// <summary>
                /// Each nested class declares its own events, so handlers attached to an
                /// IndicatorItem do not hear changes made inside its Context or Content.
                /// </summary>
                public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
                protected virtual void OnPropertyChanging(string property)
                {
                    if (this.PropertyChanging != null)
                        this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
                }
                public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                protected virtual void OnPropertyChanged(string property)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
                }
                #endregion


                [XmlAttribute("search")]
                public string SearchTerm
                {
                    get
                    {
                        return _search;
                    }
                    set
                    {
                        if (value == _search) return;
                        OnPropertyChanging("SearchTerm");
                        _search = value;
                        OnPropertyChanged("SearchTerm");
                    }
                }
                [XmlAttribute("type")]
                public string Type
                {
                    get
                    {
                        return _type;
                    }
                    set
                    {
                        if (value == _type) return;
                        OnPropertyChanging("Type");
                        _type = value;
                        OnPropertyChanged("Type");
                    }
                }
                #region Clone implementation

                public object Clone()
                {
                    // Produces a new instance, with no handlers attached, that holds the same
                    // three strings; strings are immutable, so sharing them gives an independent
                    // copy.
                    return new IndicatorItemContext(this.Document, this.SearchTerm, this.Type);
                }

                #endregion

                #region Equality & Performance

                /// <summary>
                /// Indicates whether this instance and a specified object are equal.
                /// </summary>
                /// <param name="obj">The object to compare to the current instance.</param>
                /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
                public override bool Equals(object obj)
                {
                    // Ordinal comparison of all three attributes, where null matches only null.
                    IndicatorItemContext other = obj as IndicatorItemContext;
                    if (other == null) return false;
                    return this.Document == other.Document
                        && this.SearchTerm == other.SearchTerm
                        && this.Type == other.Type;
                }

                /// <summary>
                /// N/A (we shouldn't be using hashes with this object)
                /// </summary>
                /// <returns>The object's hash code.</returns>
                public override int GetHashCode()
                {
                    // Hashes the first non-null of Document, SearchTerm and Type, or returns 0
                    // when all are null. For example, Document null and SearchTerm "a" gives
                    // "a".GetHashCode() whatever Type is. Equal contexts have equal fields and so
                    // get the same hash.
                    return this.Document == null && this.SearchTerm == null && this.Type == null
                        ? 0
                        : (this.Document ?? this.SearchTerm ?? this.Type).GetHashCode();
                }

                #endregion
            }

            /// <summary>
            /// Holds the value being tested. Type becomes an attribute and Content the element's
            /// text, as in &lt;Content type="md5"&gt;...&lt;/Content&gt;.
            /// </summary>
            public class IndicatorItemContent : System.ICloneable, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
            {
                // Content types
                public const string IntContentType = "int";
                /// <summary>
                /// Known Type values. Like the conditions, they are not enforced, and Equals
                /// compares them case-sensitively, so "IP" and "ip" differ.
                /// </summary>
                public const string StringContentType = "string";
                public const string Md5ContentType = "md5";
                public const string IpContentType = "IP";
                public const string DateContentType = "date";

                private string _type;
                private string _content;

                /// <summary>
                /// XmlSerializer needs this parameterless constructor.
                /// </summary>
                public IndicatorItemContent()
                {
                }
                public IndicatorItemContent(string type, string content)
                {
                    this.Type = type;
                    this.Content = content;
                }
                #region INotify implementation
                public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
                protected virtual void OnPropertyChanging(string property)
                {
                    if (this.PropertyChanging != null)
                        this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
                }
                public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                protected virtual void OnPropertyChanged(string property)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
                }
                #endregion
                [XmlAttribute("type")]
                public string Type
                {
                    get
                    {
                        return _type;
                    }
                    set
                    {
                        if (value == _type) return;

                        OnPropertyChanging("Type");
                        _type = value;
                        OnPropertyChanged("Type");
                    }
                }

                /// <summary>
                /// XmlText maps this string to the element's inner text instead of an attribute or
                /// a child element.
                /// </summary>
                [XmlText()]
                public string Content
                {
                    get
                    {
                        return _content;
                    }
                    set
                    {
                        if (value == _content) return;

                        OnPropertyChanging("Content");
                        _content = value;
                        OnPropertyChanged("Content");
                    }
                }

                #region Clone implementation

                public object Clone()
                {
                    // Copies type and text into a new instance that has no handlers attached.
                    return new IndicatorItemContent(this.Type, this.Content);
                }

                #endregion

                #region Equality & Performance

                /// <summary>
                /// Indicates whether this instance and a specified object are equal.
                /// </summary>
                /// <param name="obj">The object to compare to the current instance.</param>
                /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
                public override bool Equals(object obj)
                {
                    IndicatorItemContent other = obj as IndicatorItemContent;
                    if (other == null) return false;
                    // Both strings must match ordinally.
                    return this.Type == other.Type
                        && this.Content == other.Content;
                }

                /// <summary>
                /// N/A (we shouldn't be using hashes with this object)
                /// </summary>
                /// <returns>The object's hash code.</returns>
                public override int GetHashCode()
                {
                    // Hashes Content if it is set, else Type, else returns 0. For example, content
                    // "10" with type "int" hashes as "10".GetHashCode().
                    return this.Content == null && this.Type == null
                        ? 0
                        : (this.Content ?? this.Type).GetHashCode();
                }

                #endregion
            }
            #endregion

            #region Clone implementation

            /// <summary>
            /// Deep copy: Content and Context are cloned so edits to the copy do not touch the
            /// source, and a null part stays null because the new item's fields start null. Setting
            /// properties on ret raises events, but no handlers are attached yet, and the source's
            /// handlers are not carried over.
            /// </summary>
            public object Clone()
            {
                IndicatorItem ret = new IndicatorItem();

                if (Content != null) ret.Content = (IndicatorItemContent)Content.Clone();
                if (Context != null) ret.Context = (IndicatorItemContext)Context.Clone();
                ret.Comment = this.Comment;
                ret.Condition = this.Condition;
                return ret;
            }

            #endregion
        }

        #endregion
    }
}
