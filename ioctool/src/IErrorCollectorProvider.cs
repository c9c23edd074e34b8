/*
 * Lets an object expose an IErrorCollector through a read-only property.
 */
namespace Quarizo
{
	public interface IErrorCollectorProvider
	{
		IErrorCollector ErrorCollector { get; }
	}
}
