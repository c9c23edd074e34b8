using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

using Quarizo.Properties;
using System.Windows;

namespace Quarizo.Model
{
    /// <summary>
    /// A named collection of field definitions with case-insensitive lookup and filtering by
    /// display context.
    /// </summary>
    [Serializable]
    [XmlRoot("ViewFieldDefinitionList")]
    public class ViewFieldDefinitionList : ObservableCollection<ViewFieldDefinition>
    {

        private object fieldLock = new object();


        /// <summary>
        /// Returns null when no field has exactly this name.
        /// </summary>
        public ViewFieldDefinition this[string name]
        {
            get { return GetiewFieldDefinition(name); }
        }


        /// <summary>
        ///  Gets an ViewFieldDefinition given the name the ViewFieldDefinition.
        /// </summary>
        /// <param name="strFieldName">The name of the ViewFieldDefinition</param>
        /// <returns>Found ViewFieldDefinition</returns>
        public ViewFieldDefinition GetiewFieldDefinition(string strFieldName)
        {
            ViewFieldDefinition foundViewFieldDefinition = null;

            // The lock guards only the lookup methods that take it. Add and Remove on the
            // collection do not take it.
            lock (fieldLock)
            {
                // Where never returns null, so the null check below never returns. A field with a
                // null FieldName, or a null argument, throws inside this query.
                var enumerableFields = this.Where(c => c.FieldName.ToUpper().Equals(strFieldName.ToUpper()));

                //No Columns
                if (enumerableFields == null)
                    return null;

                //See if we have any entries
                int count = enumerableFields.Count();

                if (count > 0)
                {
                    foreach (ViewFieldDefinition field in enumerableFields)
                    {
                        // The query matches case-insensitively, but only an exact case-sensitive
                        // match is returned. "name" finds nothing when the stored name is "Name".
                        if (field.FieldName.Equals(strFieldName))
                        {
                            foundViewFieldDefinition = field;
                            break;
                        }
                    }
                }
            }

            return foundViewFieldDefinition;

        }

        /// <summary>
        /// Checks if the ViewFieldDefinition exists given the name of the ViewFieldDefinition.
        /// </summary>
        /// <param name="strFieldName">The name of the ViewFieldDefinition.</param>
        /// <returns>Returns yes or no.</returns>
        public bool IsFieldAvailable(string strFieldName)
        {
            bool foundViewFieldDefinition = false;

            lock (fieldLock)
            {
                // A null or empty name is reported as not available and is never queried.
                if (string.IsNullOrEmpty(strFieldName) == false)
                {
                    // Unlike the indexer, this check is case-insensitive, so it can return true
                    // for a name that the indexer then resolves to null.
                    var enumerableFields = this.Where(c => c.FieldName.ToUpper().Equals(strFieldName.ToUpper())).Select(c => c.FieldName);

                    //No Columns
                    if (enumerableFields == null)
                        return false;

                    //See if we have any entries
                    int count = enumerableFields.Count();

                    if (count > 0)
                        foundViewFieldDefinition = true;

                }
            }

            return foundViewFieldDefinition;

        }


        /// <summary>
        /// Gets the ViewFieldDefinitions under the specified DisplayContext.
        /// </summary>
        /// <param name="displayContext">The name of the DisplayContext.</param>
        /// <returns>A list of found ViewFieldDefinition</returns>
        public ViewFieldDefinitionList GetViewFieldDefinitionsByDisplayContext(string displayContext)
        {
            ViewFieldDefinitionList viewFieldDefinitionList = new ViewFieldDefinitionList();

            // This matches case-insensitively, while IsForFilter and IsForSort are case-sensitive.
            // A field with a null DisplayContext throws here.
            var enumerableFields = this.Where(c => c.DisplayContext.ToUpper().Contains(displayContext.ToUpper()));

            //No Columns
            if (enumerableFields == null)
                return null;

            //See if we have any entries
            int count = enumerableFields.Count();

            //Could be an empty view
            if (count > 0)
            {

                foreach (ViewFieldDefinition field in enumerableFields)
                {
                    viewFieldDefinitionList.Add(field);
                }
            }

            // The result is a new list holding the same field objects, not copies. It is empty
            // when nothing matches.
            return viewFieldDefinitionList;

        }

    }
}
