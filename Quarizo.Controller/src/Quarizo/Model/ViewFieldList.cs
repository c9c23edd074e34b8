/*
 * A list of view fields that can also be searched by a definition's display name.
 */
using System.Collections.Generic;

namespace Quarizo.Model
{
	public class ViewFieldList : List<ViewField>
	{
		public new ViewField this[string name]
		{
			get
			{
				// Returns the first field whose DisplayName equals name exactly; fields without a
				// definition or name are skipped, and null comes back when nothing matches.
				ViewField vf = this.Find(v => {
					if (v.Definition == null)
						return false;
					if (v.Definition.DisplayName == null)
						return false;
					if (v.Definition.DisplayName == name)
						return true;
					return false;
				});
				return vf;
			}
			set
			{
			}
		}
	}
}
