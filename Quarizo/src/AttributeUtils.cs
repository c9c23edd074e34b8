/*
 * Reads custom attributes from reflection members, types or plain objects, keeping only those of a
 * requested attribute type. Every GetAttribute and FindAttribute overload funnels into
 * EnumAttribute, which gathers candidates lazily. GetAttributeArray alone goes straight to
 * Type.GetCustomAttributes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quarizo
{
    public static class AttributeUtils
    {
        public static T GetAttribute<T>(object obj) where T : Attribute
        {
            return GetAttribute<T>(obj, true);
        }

        public static T GetAttribute<T>(object obj, bool inherit) where T : Attribute
        {
            return GetAttribute<T>(obj, inherit, false);
        }
        /// <summary>
        /// Returns the first match, or default(T) when there is none. With throwOnError set, zero
        /// matches throw ArgumentException and more than one throws InvalidOperationException.
        /// Without it, extra matches are ignored and attrs[0] wins.
        /// </summary>
        public static T GetAttribute<T>(object obj, bool inherit, bool throwOnError) where T : Attribute
        {
            List<T> attrs = new List<T>(EnumAttribute<T>(obj, inherit));
            if (attrs.Count == 0)
            {
                if (throwOnError)
                {
                    throw new ArgumentException(string.Format("{0} has no {1} attribtues", obj, typeof(T)));
                }
                else
                {
                    return default(T);
                }
            }

            if (attrs.Count > 1 && throwOnError)
            {
                throw new InvalidOperationException(string.Format("More than one {0} is present on {1}.  Use EnumAttribute or set throwOnError to false.", typeof(T), obj));
            }

            return attrs[0];
        }

        public static IEnumerable<T> EnumAttribute<T>(object obj) where T : Attribute
        {
            return EnumAttribute<T>(obj, true);
        }

        /// <summary>
        /// An iterator, so nothing is read until enumeration starts. A PropertyInfo or FieldInfo
        /// first adds its own attributes, honouring inherit. Then the attributes of obj are added,
        /// taken from obj itself when it is a Type and from its runtime type otherwise, with
        /// inheritance always on. A null obj yields an empty sequence.
        /// </summary>
        public static IEnumerable<T> EnumAttribute<T>(object obj, bool inherit) where T : Attribute
        {
            if (obj != null)
            {
                List<object> attrs = new List<object>();
                
                PropertyInfo pi = obj as PropertyInfo;
                if (pi != null)
                {
                    attrs.AddRange(pi.GetCustomAttributes(inherit));
                }

                FieldInfo fi = obj as FieldInfo;
                if (fi != null)
                {
                    attrs.AddRange(fi.GetCustomAttributes(inherit));
                }

                Type t = obj as Type;
                if (t == null)
                {
                    t = obj.GetType();
                }

                attrs.AddRange(t.GetCustomAttributes(true));

                foreach (object attr in attrs)
                {
                    T attrT = attr as T;
                    if (attrT != null)
                    {
                        yield return attrT;
                    }
                }
            }
        }

        /// <summary>
        /// Collects every match with inheritance on, then returns the first one satisfying match,
        /// or null when none does.
        /// </summary>
        public static T FindAttribute<T>(object obj, Predicate<T> match) where T : Attribute
        {
            List<T> attrs = new List<T>(EnumAttribute<T>(obj));
            return attrs.Find(match);
        }

        public static T[] GetAttributeArray<T>(Type t) where T : Attribute
        {
            // A null type gives null rather than an empty array.
            if (t == null)
            {
                return null;
            }

            object[] attributes = t.GetCustomAttributes(typeof(T), true);

            return (T[])attributes;
        }
    }
}
