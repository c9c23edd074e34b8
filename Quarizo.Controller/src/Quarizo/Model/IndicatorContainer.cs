/*
 * Virtualized resource container specialized for Indicator resources, adding no members.
 */
namespace Quarizo.Model
{
    public class IndicatorContainer : VirtualizedResourceContainer<Indicator>
    {

    }
}
