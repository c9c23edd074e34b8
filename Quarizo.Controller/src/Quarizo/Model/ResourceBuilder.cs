using System;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
	public partial class ResourceBuilder : IRestControllerBound
	{
		#region IRestControllerBound Members

		private IRestController _controller;

		/// <summary>
		/// The RestController to use when creating resources
		/// </summary>
		public IRestController Controller {
			get { return _controller; }
			set { _controller = value; }
		}

		#endregion

		/// <summary>
		/// Builds a resource based on the entry/feed passed in
		/// </summary>
		public virtual Resource BuildResource(Feed feed, Entry entry)
		{
			// The link indexed by null carries the entry's type. An entry without one is rejected.
			Quarizo.Web.Atom.Link sel = entry.Links[null];
			if (sel == null)
				throw new ArgumentException(
					string.Format("Entry contains no type information: {0}", entry));
			DataFormat type = DataFormat.FromMimeType(sel.Type,true, true);

			// Built from the entry and feed, not from the format resolved above.
			return BuildResource<Resource>(entry, feed);
		}

		/// <summary>
		/// Builds a resource of type T based on the entry's self link
		/// </summary>
		public virtual T BuildResource<T>(Entry entry, Feed feed) where T : Resource, new()
		{
			return BuildResource<T>(entry.Links.GetSelfLink());
		}

		/// <summary>
		/// Builds a resource of type T based on the link passed in
		/// </summary>
		public virtual T BuildResource<T>(Quarizo.Web.Atom.Link link) where T : Resource, new()
		{
			return BuildResource<T>(link, null);
		}

		/// <summary>
		/// Builds a resource of a supplied type based on the Href supplied.
		/// </summary>
		public virtual T BuildResource<T>(Quarizo.Web.Atom.Link link, Type type) where T : Resource, new()
		{
			T retval = null;

			try {
				// The link's mime type, when known, determines the runtime type
				if (!string.IsNullOrEmpty(link.Type)) {
					DataFormat format = DataFormat.FromMimeType(link.Type,true);
					if (format != null)
						type = format.RuntimeType;
				}

				if (type != null) {
					// Create based on runtime type
					retval = (T)Activator.CreateInstance(type);
				}
				else {
					// Create based on desired type
					retval = Activator.CreateInstance<T>();
				}

				// Set the base address
				IAddressable addr = retval;
				if (addr != null)
					addr.Address = link.Href;

				// Copy mime type info
				IMimeTyped typedResource = retval;
				if (typedResource != null)
					typedResource.MimeType = link.Type;

				// Copy the controller
				IRestControllerBound controllerBound = retval;
				// Each built resource shares this builder's controller, so it can make further
				// requests through it.
				if (controllerBound != null)
					controllerBound.Controller = Controller;

				// Set the title
				NamedResource named = retval as NamedResource;
				if (named != null) {
					named.Name = link.Title;
				}
			}
			catch (Exception) {
				throw;
			}

			return retval;
		}
		
		private static bool IsDerivedFrom<T>(Quarizo.Web.Atom.Link l) where T : Resource, new()
		{
			return l.Rel == "derived_from";
		}

		private Document GetDocument<T>(Quarizo.Web.Atom.Link l)
			where T : Resource, new() {
			return BuildResource<Document>(l);
		}
    }
}
