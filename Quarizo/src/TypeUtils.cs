using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{
	public static class TypeUtils
	{
		/// <summary>
		/// Builds a map of property names to property descriptors defined
		/// for a particular type.
		/// </summary>
		/// <param name="type">The type to analyze.</param>
		/// <param name="map">
		/// The map into which to store name and property descriptors.
		/// </param>
		public static void BuildNameToPropertyDescriptorMap(Type type, IDictionary<string, PropertyDescriptor> map)
		{
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(type))
			{
				// A name seen again overwrites the earlier descriptor. Entries already in map
				// under other names are kept.
				map[pd.Name] = pd;
			}
		}

		/// <summary>
		/// Copies the property values of an anonymous type to an already-constructed object.
		/// </summary>
		/// <typeparam name="TNew">New modeled type</typeparam>
		/// <param name="newinst">New instance to modify</param>
		/// <param name="oldinst">Old instance to copy from</param>
		/// <returns>True if the modeled type and the old instance type are the same, else false.</returns>
		public static bool CopyMemberwiseAnonymousSource<TNew>(TNew newinst, object oldinst)
		{
			// Only Type.Name is compared, so namespace and assembly are ignored. Two unrelated
			// types with the same simple name count as a match.
			return CopyMemberwiseAnonymousSource(newinst, oldinst, delegate (Type oldt) { return oldt.Name == typeof(TNew).Name; });
		}

		/// <summary>
		/// Copies the property values of an anonymous type to an already-constructed object.
		/// </summary>
		/// <typeparam name="TNew">New modeled type</typeparam>
		/// <param name="newinst">New instance to modify</param>
		/// <param name="oldinst">Old instance to copy from</param>
		/// <param name="oldTypeMatches">Delegate to compare types in order to know if copy is necessary.</param>
		/// <returns>True if the modeled type and the old instance type are the same, else false.</returns>
		public static bool CopyMemberwiseAnonymousSource<TNew>(TNew newinst, object oldinst, Predicate<Type> oldTypeMatches)
		{
			// oldinst must be non-null.
			Type oldt = oldinst.GetType();
			if (!oldTypeMatches(oldt))
				return false;
			Dictionary<string, PropertyDescriptor> oldname2pd = new Dictionary<string, PropertyDescriptor>();
			BuildNameToPropertyDescriptorMap(oldt, oldname2pd);
			Dictionary<string, PropertyDescriptor> newname2pd = new Dictionary<string, PropertyDescriptor>();
			BuildNameToPropertyDescriptorMap(typeof(TNew), newname2pd);
			foreach (string newpdname in newname2pd.Keys)
			{
				PropertyDescriptor pdnew = newname2pd[newpdname];
				// Only properties whose names exist on both types are copied. Values pass through
				// without conversion, so each value must fit the target property's type.
				if (!oldname2pd.ContainsKey(newpdname))
					continue;
				PropertyDescriptor pdold = oldname2pd[newpdname];
				object val = pdold.GetValue(oldinst);
				pdnew.SetValue(newinst, val);
			}
			return true;
		}

		/// <summary>
		/// Creates a copy of a type instance based on a non-compile-time-known source instance.
		/// </summary>
		/// <typeparam name="TNew">New destination type</typeparam>
		/// <param name="oldinst">Old instance to copy from</param>
		/// <returns>New destination instance</returns>
		public static TNew CreateMemberwiseAnonymousCopy<TNew>(object oldinst) where TNew : new()
		{
			// default(TNew) is null only for reference types, which get new TNew(). Value types
			// start from default(TNew).
			TNew newinst = (default(TNew) == null) ? new TNew() : default(TNew);
			// Value types are boxed once so that every property is set on the same copy.
			object boxed = newinst;
			// When the type names differ, the copy is skipped and the new instance is returned
			// unchanged.
			if (oldinst.GetType().Name == typeof(TNew).Name)
				CopyPropertiesInto(typeof(TNew), boxed, oldinst);
			return (TNew)boxed;
		}

		private static void CopyPropertiesInto(Type newt, object target, object oldinst)
		{
			Dictionary<string, PropertyDescriptor> oldname2pd = new Dictionary<string, PropertyDescriptor>();
			BuildNameToPropertyDescriptorMap(oldinst.GetType(), oldname2pd);
			Dictionary<string, PropertyDescriptor> newname2pd = new Dictionary<string, PropertyDescriptor>();
			BuildNameToPropertyDescriptorMap(newt, newname2pd);
			foreach (string newpdname in newname2pd.Keys)
			{
				if (!oldname2pd.ContainsKey(newpdname))
					continue;
				newname2pd[newpdname].SetValue(target, oldname2pd[newpdname].GetValue(oldinst));
			}
		}
	}
}
