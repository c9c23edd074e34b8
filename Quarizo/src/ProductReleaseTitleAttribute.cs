/*
 * Declares an assembly attribute, allowed more than once, holding a release title set by
 * constructor or property.
 */
namespace Quarizo {
	using System;

	[AttributeUsage( AttributeTargets.Assembly, AllowMultiple=true)]
	public class ProductReleaseTitleAttribute : Attribute {
		public ProductReleaseTitleAttribute() { }
		public ProductReleaseTitleAttribute( string releaseTitle ) {
			this.ReleaseTitle = releaseTitle;
		}
		public string ReleaseTitle { get; set; }
	}
}
