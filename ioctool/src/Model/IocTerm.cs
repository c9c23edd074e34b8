/*
 * Maps one term to XML through XmlSerializer: five string properties become attributes of an
 * iocterm element, and Elements takes a child element not otherwise mapped. Each property setter
 * raises a Changing event before it stores the value and a Changed event after it. No setter
 * compares the old and new values, so assigning the same value still fires both events. The merge
 * methods in IocTermList write through these setters, so a merge raises these events on the target
 * term.
 */
namespace Quarizo.Model
{
using System;
using System.Xml.Serialization;

[XmlRoot("iocterm", Namespace="http://schemas.quarizo.com/2010/ioc")]
public class IocTerm {

        /// <summary>
        /// Text is the key that IocTermList matches terms on; the other fields hold the values a
        /// merge copies.
        /// </summary>
        private string text;

        private string title;

        private string xsType;

        private string displayType;

        private string termSource;

        /// <summary>
        /// Only MergeTermsReplace copies this; MergeTermsIfNullOrEmpty leaves it untouched.
        /// </summary>
        private System.Xml.XmlElement elements;

        [XmlAttribute("text")]
        public string Text
        {
            get {
                return this.text;
            }
            set {
                // Raised before the assignment, so a handler that reads Text still sees the
                // previous value.
                this.OnTextChanging();
                this.text = value;
                this.OnTextChanged();
            }
        }

        public event EventHandler TextChanged;

        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed on another
        /// thread between the test and the call cannot cause a null dereference; the same pattern
        /// repeats in every raiser below.
        /// </summary>
        protected virtual void OnTextChanged()
        {
            EventHandler handler = this.TextChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires before the new Text is stored; the empty event args give a handler no way to
        /// cancel or alter the assignment.
        /// </summary>
        public event EventHandler TextChanging;

        protected virtual void OnTextChanging()
        {
            EventHandler handler = this.TextChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        [XmlAttribute("title")]
        public string Title
        {
            get {
                return this.title;
            }
            set {
                this.OnTitleChanging();
                this.title = value;
                this.OnTitleChanged();
            }
        }

        public event EventHandler TitleChanged;

        /// <summary>
        /// Runs after title holds the new value; being virtual, a subclass can react here without
        /// subscribing.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            EventHandler handler = this.TitleChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        public event EventHandler TitleChanging;

        protected virtual void OnTitleChanging()
        {
            EventHandler handler = this.TitleChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The property is named XsType, but in XML it is read and written as the data-type
        /// attribute.
        /// </summary>
        [XmlAttribute("data-type")]
        public string XsType
        {
            get {
                return this.xsType;
            }
            set {
                this.OnXsTypeChanging();
                this.xsType = value;
                this.OnXsTypeChanged();
            }
        }

        public event EventHandler XsTypeChanged;

        protected virtual void OnXsTypeChanged()
        {
            EventHandler handler = this.XsTypeChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        public event EventHandler XsTypeChanging;

        protected virtual void OnXsTypeChanging()
        {
            EventHandler handler = this.XsTypeChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Serialized as the display-type attribute; the setter follows the same Changing, store,
        /// Changed order as the others.
        /// </summary>
        [XmlAttribute("display-type")]
        public string DisplayType
        {
            get {
                return this.displayType;
            }
            set {
                this.OnDisplayTypeChanging();
                this.displayType = value;
                this.OnDisplayTypeChanged();
            }
        }

        public event EventHandler DisplayTypeChanged;

        protected virtual void OnDisplayTypeChanged()
        {
            EventHandler handler = this.DisplayTypeChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        public event EventHandler DisplayTypeChanging;

        protected virtual void OnDisplayTypeChanging()
        {
            EventHandler handler = this.DisplayTypeChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Serialized as the term-source attribute; both merge delegates copy it.
        /// </summary>
        [XmlAttribute("term-source")]
        public string TermSource
        {
            get {
                return this.termSource;
            }
            set {
                this.OnTermSourceChanging();
                this.termSource = value;
                this.OnTermSourceChanged();
            }
        }

        public event EventHandler TermSourceChanged;

        protected virtual void OnTermSourceChanged()
        {
            EventHandler handler = this.TermSourceChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        public event EventHandler TermSourceChanging;

        protected virtual void OnTermSourceChanging()
        {
            EventHandler handler = this.TermSourceChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes a child element that the serializer finds no mapped member for, and writes it back
        /// out on serialization.
        /// </summary>
        [XmlAnyElement()]
        public System.Xml.XmlElement Elements
        {
            get {
                return this.elements;
            }
            set {
                // Replacing the element, even with null, still fires both Elements events.
                this.OnElementsChanging();
                this.elements = value;
                this.OnElementsChanged();
            }
        }

        public event EventHandler ElementsChanged;

        protected virtual void OnElementsChanged()
        {
            EventHandler handler = this.ElementsChanged;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }

        public event EventHandler ElementsChanging;

        protected virtual void OnElementsChanging()
        {
            EventHandler handler = this.ElementsChanging;
            if ((handler == null))
            {
                return;
            }
            handler(this, EventArgs.Empty);
        }
    }
}
