using System.Collections.Generic;

namespace Quarizo.Model
{
    /// <summary>
    /// Interface for model items that wish to provide non-visible property fields.
    /// </summary>
    public interface IPropertyFieldProvider
    {
        /// <summary>
        /// Returns a list of IPropertyField objects for the object that implements the interface
        /// </summary>
        List<IComplexPropertyField> GetComplexPropertyFields( string context );
    }
}
