/*
 * Declares an empty marker attribute that carries no data.
 */
using System;

using Quarizo.Core;

namespace Quarizo.Core
{
	public class RequirementAttribute : Attribute
	{
		public RequirementAttribute() : base()
		{
		}
	}
}
