/*
 * Turns a view's field list into a ViewIdentity whose hash depends on which field names it holds,
 * not their order. The overloads taking a view definition, field definitions, a feed or
 * virtualization info each collect the non-empty field names and pass them to the List<string>
 * overload. That overload sorts the names, joins them as "#name" pieces and hashes the UTF-8 bytes
 * with the platform's default hash algorithm. Null or empty input at any level yields null instead
 * of an identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
	public class HashBasedViewIdentityBuilder : ViewIdentityBuilder
	{
		#region ViewIdentityBuilder Members

		public override ViewIdentity GetViewIdentity(ViewDefinition viewDefinition)
		{
			if (viewDefinition == null || viewDefinition.ViewColumnDefinitions == null || viewDefinition.ViewColumnDefinitions.Count == 0)
				return null;

			List<string> fieldNames = new List<string>();

			foreach (ViewColumnDefinition vcolDef in viewDefinition.ViewColumnDefinitions)
			{
				if (!String.IsNullOrEmpty(vcolDef.FieldName))
				{
					fieldNames.Add(vcolDef.FieldName);
				}
			}

			return GetViewIdentity(fieldNames);
		}

		public override ViewIdentity GetViewIdentity(ViewFieldDefinitionList viewFieldDefinitions)
		{
			if (viewFieldDefinitions == null || viewFieldDefinitions.Count == 0)
				return null;

			List<string> fieldNames = new List<string>();

			foreach (ViewFieldDefinition vfDef in viewFieldDefinitions)
			{
				if (!String.IsNullOrEmpty(vfDef.FieldName))
				{
					fieldNames.Add(vfDef.FieldName);
				}
			}

			return GetViewIdentity(fieldNames);
		}

		public override ViewIdentity GetViewIdentity(Feed feed)
		{
			if (feed == null || feed.VirtualizationInfo == null)
				return null;

			return GetViewIdentity(feed.VirtualizationInfo);
		}

		public override ViewIdentity GetViewIdentity(Quarizo.VirtualizationInfo virtualizationInfo)
		{
			if (virtualizationInfo == null || virtualizationInfo.Fields == null || virtualizationInfo.Fields.Count == 0)
				return null;

			List<string> fieldNames = new List<string>();

			foreach (Quarizo.Field field in virtualizationInfo.Fields)
			{
				if (!String.IsNullOrEmpty(field.Name))
				{
					fieldNames.Add(field.Name);
				}
			}

			return GetViewIdentity(fieldNames);
		}

		public override ViewIdentity GetViewIdentity(List<String> fieldNames)
		{
			if (fieldNames == null || fieldNames.Count == 0)
				return null;

			ViewIdentity viewIdentity = new ViewIdentity();

			// Sorting makes the identity order-independent: ["b","a"] and ["a","b"] both join to
			// "#a#b". Ordering uses the default culture-sensitive string comparer, and duplicates
			// are kept, so a repeated name changes the hash.
			var orderedFieldNames = from fieldName in fieldNames
									orderby fieldName
									select fieldName;


			if (orderedFieldNames == null)
				return null;


			List<string> sortedFieldNames = new List<string>();
			foreach (var orderedFieldName in orderedFieldNames)
			{
				sortedFieldNames.Add(orderedFieldName);
			}

			if (sortedFieldNames.Count == 0)
				return null;

			// build a string from all the field names.
			StringBuilder sb = new StringBuilder();
			foreach (string fieldName in sortedFieldNames)
			{
				// Empty names are skipped here but still counted by the check above, so a list of
				// only empty names yields an identity with an empty AllViewFields.
				if (!String.IsNullOrEmpty(fieldName))
				{
					sb.Append("#");
					sb.Append(fieldName);
				}
			}

			// hash the string.
			HashAlgorithm hashComputer = HashAlgorithm.Create();
			byte[] sbBytes = Encoding.UTF8.GetBytes(sb.ToString());
			byte[] bytes = hashComputer.ComputeHash(sbBytes);
			string viewHash = new Hex("").GetHex(bytes, 0, bytes.Length);

			// AllViewFields stores the exact string that was hashed, next to its hex digest.
			viewIdentity.AllViewFields = sb.ToString();
			viewIdentity.ViewHash = viewHash;
			return viewIdentity;
		}

		#endregion
	}
}
