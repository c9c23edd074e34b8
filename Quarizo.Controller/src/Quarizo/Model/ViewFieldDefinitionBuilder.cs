using System;

namespace Quarizo.Model
{
	/// <summary>
	/// Builds one definition per instance; calling Build again overwrites the same object.
	/// </summary>
	internal class ViewFieldDefinitionBuilder
	{
        private ViewFieldDefinition fieldDefinition = new ViewFieldDefinition();

	    #region Properties

        /// <summary>
        /// Get the field definition
        /// </summary>
	    public ViewFieldDefinition FieldDefinition
	    {
	        get
	        {
	            return fieldDefinition;
	        }
	    }
        #endregion // End of properties

	    #region Public methods

        /// <summary>
        /// Fill the field definition from the given field
        /// </summary>
        public void Build(Field field)
        {
            // Name and Type are both required because they become the field name and type; XsType
            // may still be null.
            if (field == null || string.IsNullOrEmpty(field.Name) || field.Type == null)
                throw new ApplicationException("No field information available");

            // Copy the values from the field into our fields
            fieldDefinition.FieldName = field.Name;
            fieldDefinition.FieldType = field.Type;
            // The raw field name also serves as display name and description, since the field
            // carries nothing friendlier.
            fieldDefinition.DisplayName = field.Name;
            fieldDefinition.DisplayType = field.XsType ?? string.Empty;
            // Every built field can be filtered, shown in the grid and sorted; the view builder
            // checks this text for "Grid" to make the column visible.
            fieldDefinition.DisplayContext = "Filter:Grid:Sort";
            fieldDefinition.SearchTerm = string.Empty;
            fieldDefinition.SearchTermType = string.Empty;
            fieldDefinition.Description = field.Name;
        }

	    #endregion //End of public methods
	}
}
