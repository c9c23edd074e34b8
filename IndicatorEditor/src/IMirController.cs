/*
 * Declares the operations for sending, removing and fetching indicators of compromise, and for
 * getting syndication feeds with or without a filter string.
 */
using System.ServiceModel.Syndication;
using Quarizo.Model;

namespace IndicatorEditor
{
	public interface IMirController
	{
		IndicatorOfCompromise SendIndicator(IndicatorOfCompromise ioc);
		bool RemoveIndicator(IndicatorOfCompromise ioc);
		IndicatorOfCompromise GetIndicator(string path);
		SyndicationFeed GetIndicatorFeed();
		SyndicationFeed GetIndicatorFeed(string filter);
	}
}
