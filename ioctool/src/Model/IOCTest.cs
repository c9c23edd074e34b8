/*
 * Defines the XML-serializable model of a transitional IOC indicator. It is a list of named
 * parameters combined by an and/or operator and carries a unique identity string. Every property
 * setter stores the value and then raises PropertyChanged. The nested Parameter class follows the
 * same pattern for its own fields.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [XmlRoot("indicator", Namespace="http://schemas.quarizo.com/2010/ioc/TR/")]
    public class IocTest : INotifyPropertyChanged, IUniqeIdentity
    {
        /// <summary>
        /// The default prefix and namespace for this element, matching the XmlRoot namespace above.
        /// </summary>
        public const string IocDefaultPrefix = "mioctr";
        public const string IocTransitionalNamespace = "http://schemas.quarizo.com/2010/ioc/TR/";

        /// <summary>
        /// With XmlElement on a list, each parameter is written as a repeated &lt;param&gt; child
        /// directly under &lt;indicator&gt;, with no wrapping element.
        /// </summary>
        [XmlElement("param")]
        public List<IocTest.Parameter> Parameters
        {
            get { return _Parameters; }
            set
            {
                _Parameters = value;
                var handler = PropertyChanged;
                // Inside a setter the current method is named "set_Parameters", and removing its
                // first 4 characters yields "Parameters" as the property name. The handler is
                // copied to a local first, so an unsubscribe between the null check and the call
                // cannot leave it null.
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        List<IocTest.Parameter> _Parameters;

        [XmlAttribute("operator")]
        public IocTest.IocOperator Operator
        {
            get { return _Operator; }
            set
            {
                _Operator = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        IocTest.IocOperator _Operator;

        #region Notify-specific members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        [XmlRoot("param")]
        public class Parameter : INotifyPropertyChanged
        {
            [XmlAttribute("name")]
            public string Name
            {
                get { return _Name; }
                set
                {
                    _Name = value;
                    var handler = PropertyChanged;
                    if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
                }
            }
            string _Name;

            [XmlElement("value")]
            public object Value
            {
                get { return _Value; }
                set
                {
                    _Value = value;
                    var handler = PropertyChanged;
                    if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
                }
            }
            object _Value;

            [XmlAttribute("title")]
            public string Title
            {
                get { return _Title; }
                set
                {
                    _Title = value;
                    var handler = PropertyChanged;
                    if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
                }
            }
            string _Title;
            #region Notify-specific members
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion
        }

        #region IUniqeIdentity Members
        /// <summary>
        /// Also serves as the IUniqeIdentity member. Like the other setters, it notifies on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public string UniqueIdentity
        {
            get { return _UniqueIdentity; }
            set
            {
                _UniqueIdentity = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        string _UniqueIdentity;
        #endregion

        #region Nested Types

        /// <summary>
        /// Serialized as the lowercase attribute values "and" and "or".
        /// </summary>
        public enum IocOperator
        {
            [XmlEnum("and")]
            And,
            [XmlEnum("or")]
            Or
        }

        #endregion Nested Types
    }
}
