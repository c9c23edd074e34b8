/*
 * Builds one grid layout covering a main type and further related types by running the
 * named-resource generator over each of them in turn against the same GridLayoutInfo.
 */
using System;

namespace Quarizo
{
    public class HeterogeneousGridLayoutGenerator : NamedResourceGridLayoutGenerator, ISpecifyAdditionalTypes
    {
        /// <summary>
        /// Empty by default, so without additional types the build covers only the main type.
        /// </summary>
        private Type[] additionalTypes = new Type[] { };

        public HeterogeneousGridLayoutGenerator()
            : base()
        {
        }

        public HeterogeneousGridLayoutGenerator(params Type[] additionalTypes)
            : base()
        {
            this.AdditionalTypes = additionalTypes;
        }

        #region ISpecifyAdditionalTypes Members

        public Type[] AdditionalTypes
        {
            get { return this.additionalTypes; }
            set { this.additionalTypes = value; }
        }

        #endregion

        public override void BuildGridLayout(GridLayoutInfo gli, Type t, string context)
        {
            // The main type goes first, and these calls keep existing columns; a property name
            // already placed by an earlier type therefore keeps its first column, and an unset
            // TypeString takes the main type's.
            base.BuildGridLayout(gli, t, context);

            // Generate additional columns for subtypes
            foreach(Type st in AdditionalTypes)
            {
                base.BuildGridLayout(gli, st, context);
            }
        }

    }
}
