#region Header



using System;
using System.Collections.Generic;


#endregion

namespace Quarizo.Model {
    /// <summary>
    /// Defines a list of the parameters required by a task. Note that 
    /// this class is public and in the super namespace to simplify the 
    /// serialization process.
    /// </summary>
    [Serializable]
    public class ParameterDefinitionList : List<ParameterDefinition> {

        /// <summary>
        /// Creates a new instance of ParameterDefinitionList
        /// </summary>
        public ParameterDefinitionList() {
        }

        /// <summary>
        /// Creates a new instance of ParameterDefinitionList
        /// </summary>
        /// <param name="collection"></param>
        public ParameterDefinitionList(IEnumerable<ParameterDefinition> collection) : base(collection) {
        }

        /// <summary>
        /// Creates a new instance of ParameterDefinitionList
        /// </summary>
        /// <param name="parameters"></param>
        public ParameterDefinitionList(params ParameterDefinition[] parameters) : base(parameters) {
        }

        /// <summary>
        /// Gets the parameter with the designated name.
        /// </summary>
        public ParameterDefinition this[string name] {
            // Returns the first match or null when no parameter has that name; null entries are
            // skipped rather than throwing. It searches in a line, so each lookup takes time in
            // proportion to the list length.
            get {
                return this.Find(delegate (ParameterDefinition pd) {
                    if (pd == null)
                        return false;
                    return pd.ParameterName == name;
                });
            }
        }

        /// <summary>
        /// Test for equality
        /// </summary>
        public override bool Equals(object obj) {
            // Compares the lists through CollectionUtils.CollectionsEqual, which relies on
            // ParameterDefinition.Equals for each entry.
            ParameterDefinitionList paramList = obj as ParameterDefinitionList;
            if (paramList == null)
                return false;

            return CollectionUtils.CollectionsEqual(this, paramList);
        }

        /// <summary>
        /// Uses the reference hash while Equals compares contents, so two equal lists may hash
        /// differently; avoid them as dictionary keys.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override string ToString() {
            return CollectionUtils.Join(this, ", ");
        }
    }
}
