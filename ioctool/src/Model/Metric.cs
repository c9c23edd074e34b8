/*
 * Holds a single named numeric metric and its source as XML attributes of a <metric> element. Each
 * setter stores the value and raises PropertyChanged with the property name taken from the
 * setter's own method name. Notification fires on every assignment, even when the new value equals
 * the old one.
 */
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [XmlRoot("metric", Namespace="http://schemas.quarizo.com/2010/ioc")]
    public class Metric : INotifyPropertyChanged
    {
        [XmlAttribute("src")]
        public string Source
        {
            get { return _Source; }
            set
            {
                _Source = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        string _Source;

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

        /// <summary>
        /// A float attribute; text that does not parse as a number fails deserialization.
        /// </summary>
        [XmlAttribute("value")]
        public float Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        float _Value;

        #region Notify-specific members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
