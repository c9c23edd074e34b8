/*
 * Fills a GridLayoutInfo with one column per public property of a type, driven by each property's
 * DisplayAttribute for the given context. Properties without such an attribute are skipped unless
 * OmitPropertiesMissingDisplayAttribute is cleared. Properties already in the layout are kept or
 * replaced, as the caller chooses.
 */
using System;
using System.Reflection;

namespace Quarizo
{
    public class NamedResourceGridLayoutGenerator : GridLayoutGenerator
    {
        public bool OmitPropertiesMissingDisplayAttribute
        {
            get { return omitPropertiesMissingDisplayAttribute; }
            set { omitPropertiesMissingDisplayAttribute = value; }
        }
        /// <summary>
        /// True by default, so only properties carrying a DisplayAttribute for the context become
        /// columns.
        /// </summary>
        private bool omitPropertiesMissingDisplayAttribute = true;

        public override void BuildGridLayout(GridLayoutInfo gli, Type t, string context)
        {
            // This override never replaces columns already in the layout.
            BuildGridLayout(gli, t, context, false);
        }

        public void BuildGridLayout(GridLayoutInfo gli, Type t, string context, bool replaceExisting)
        {
            // Context and TypeString are set only while still null, so repeated builds into one
            // layout keep the first values.
            if (gli.Context == null)
                gli.Context = context;

            if (gli.TypeString == null)
            {
                gli.TypeString = CustomType.GetTypeString(t);
            }

			if (gli.Layout == null)
				gli.Layout = new ColumnLayoutInfoList();


            PropertyInfo[] props = t.GetProperties();
            // Counter for properties without an attribute; it restarts at 0 on each call and
            // advances only for those properties.
            int displayindex = 0;

            foreach (PropertyInfo pi in props)
            {
                PropertyField pf = new PropertyField(pi);
                DisplayAttribute da = pf.GetDisplay(context);
                if ((da == null) && this.OmitPropertiesMissingDisplayAttribute)
                    continue;

                // Generate a ColumnLayoutInfo per non-omitted property

                string propName = pf.Property.Name;
                if (gli.Layout.ContainsPropertyName(propName))
                {
                    // The property has already been placed in the columnslist
                    // either use the original layout or clobber it, based on parameter
                    if (replaceExisting)
                        gli.Layout.RemoveByPropertyName(propName);
                    else
                        continue;
                }
                ColumnLayoutInfo cli = new ColumnLayoutInfo();
                cli.PropertyName = propName;
                cli.ReadOnly = true;

                if (da == null)
                {
                    cli.Title = pf.DisplayName;
                    cli.Visible = true;
                    cli.UserCanChangeVisible = false;
                    // Example with omission turned off: properties A (no attribute), B (Priority
                    // 3) and C (no attribute) get display indexes 0, 3 and 1.
                    cli.DisplayIndex = displayindex++;
                }
                else
                {
                    cli.DisplayIndex = da.Priority;
                    if (!string.IsNullOrEmpty(da.ColumnTypeString))
                        cli.ColumnType = new CustomInstance(da.ColumnTypeString);
                    cli.Title = da.SingularNoun;
                    cli.Visible = !da.Hide;
                    // Only a Priority of exactly 0 stops the user from changing this column's
                    // visibility.
                    cli.UserCanChangeVisible = (da.Priority != 0);
                    if (!string.IsNullOrEmpty(da.TypeConverterString))
                        cli.TypeConverter = new CustomType(da.TypeConverterString);
                }
                cli.DisplayType = new CustomType(pf.Property.PropertyType);
                gli.Layout.Add(cli);
            }
        }
        
    }
}
