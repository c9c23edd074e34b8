/*
 * Specializes VirtualizedResourceContainer for AnalysisResult items and adds no members.
 */
using System.Xml.Serialization;

namespace Quarizo.Model
{
	public class AnalysisResultContainer : VirtualizedResourceContainer<AnalysisResult>
	{
	}
}
