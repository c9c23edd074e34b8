/*
 * Public class in the Quarizo namespace that declares no members.
 */
namespace Quarizo
{
	public class ResourceUpdatePolicy
	{
	}
}
