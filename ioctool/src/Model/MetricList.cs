/*
 * Wraps a list of Metric items as the <metrics> root element, with each item written as a repeated
 * <metric> child. It notifies only when the whole list is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [XmlRoot("metrics", Namespace="http://schemas.quarizo.com/2010/ioc")]
    public class MetricList : INotifyPropertyChanged
    {
        #region Notify-specific members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Indicators
        [XmlElement("metric")]
        public List<Metric> Metrics
        {
            get { return _Metrics; }
            set
            {
                _Metrics = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Remove(0, 4)));
            }
        }
        List<Metric> _Metrics;
        #endregion
    }
}
