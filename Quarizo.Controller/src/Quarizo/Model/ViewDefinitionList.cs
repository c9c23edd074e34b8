using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Quarizo.Model
{
    /// <summary>
    /// A list of view definitions, used for storing views.
    /// </summary>
    public class ViewDefinitionList : ObservableCollection<ViewDefinition>
    {
        /// <summary>
        /// Checkes if a view definition with a specified name is available.
        /// </summary>
        /// <param name="strViewDefinitionName">The name to check.</param>
        /// <returns>
        /// True if the definition exists; false otherwise.
        /// </returns>
        public bool IsViewDefinitionAvailable(string strViewDefinitionName)
        {
            bool foundViewDefinition = false;

            if (string.IsNullOrEmpty(strViewDefinitionName) == false)
            {
                // Matches names case-insensitively. A view with a null Name throws here.
                IEnumerable<string> enumerableViewDefinitions = this.Where(c => c.Name.ToUpper().Equals(strViewDefinitionName.ToUpper())).Select(c => c.Name);

                //No Columns
                if (enumerableViewDefinitions == null)
                    return false;

                //See if we have any entries
                int count = enumerableViewDefinitions.Count();

                if (count > 0)
                    foundViewDefinition = true;

            }

            return foundViewDefinition;

        }

        /// <summary>
        /// Gets the view definition with the specified name.
        /// </summary>
        /// <param name="name">The name of the view definition to find.</param>
        /// <returns>
        /// The view definition.
        /// </returns>
        public ViewDefinition this[string name]
        {
            get
            {
                // Lookup is case-insensitive, like IsViewDefinitionAvailable, and First throws
                // InvalidOperationException when no view has this name.
                ViewDefinition _viewDefiniton = this.Where(v => v.Name != null && string.Equals(v.Name, name, StringComparison.CurrentCultureIgnoreCase)).First();
                return _viewDefiniton;
            }
            set
            {
                // Assigning to a name that is missing appends the value, and assigning to an
                // existing name replaces the first match in place. The value's own Name is not
                // checked against the key.
                ViewDefinition _viewDefiniton = this.Where(v => v.Name != null && v.Name == name).FirstOrDefault();
                if (_viewDefiniton == null)
                {
                    this.Add(value);
                    return;
                }
                int idx = this.IndexOf(_viewDefiniton);
                // This calls the base integer indexer, which raises a Replace change notification.
                this[idx] = value;
            }
        }
    }
}
