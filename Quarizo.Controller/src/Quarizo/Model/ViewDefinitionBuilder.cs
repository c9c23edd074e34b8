using System;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
    /// <summary>
    /// Object to build a view definition from structures.
    /// </summary>
    public class ViewDefinitionBuilder
    {
        /// <summary>
        /// Get the view definition
        /// </summary>
        public ViewDefinition GetViewDefinition(string viewTitle, ViewFieldDefinitionList viewFieldDefinitionList)
        {
            // Returns null instead of an empty view when there is no title or there are no field
            // definitions.
            if (string.IsNullOrEmpty(viewTitle) || viewFieldDefinitionList == null || viewFieldDefinitionList.Count == 0)
                return null;

            ViewDefinition viewDefinition = new ViewDefinition();

            ViewColumnDefinitionList newDefinitions = new ViewColumnDefinitionList();
            int nColCnt = 0;
            foreach (ViewFieldDefinition vfd in viewFieldDefinitionList)
            {
                // This counter is reset on every pass and never read afterwards.
                nColCnt = 0;
                // Set up a new column for this field
                ViewColumnDefinition newColumn = new ViewColumnDefinition();

                // Don't add the column unless there is a name, otherwise we can skip it anyway
                if (!string.IsNullOrEmpty(vfd.FieldName))
                {
                    // Copy now, things like IsVisible and size will be used by logic below
                    newColumn.FieldName = vfd.FieldName;
                    newColumn.DisplayName = vfd.DisplayName;
                    newColumn.Description = vfd.Description;

                    // DisplayContext must not be null here, or Contains throws; fields without
                    // "Grid" keep the column's default visibility.
                    if (vfd.DisplayContext.Contains( "Grid"))
                        newColumn.IsVisible = System.Windows.Visibility.Visible;

                    // Add this item to our definitions list, insert first if is the name field
                    if (vfd.FieldName == "name")
                    {
                        // The name column uses its own template
                        newColumn.ColumnTemplate = "NameTemplate";
                        newColumn.Size = 150;
                        // The name column is always placed first, whatever its position in the
                        // definitions, and is wider: 150 against 100.
                        newDefinitions.Insert(0, newColumn);
                    }
                    else
                    {
                        newColumn.Size = 100;
                        newDefinitions.Add(newColumn);
                    }
                    nColCnt++;
                }
            }

            // No view item definitions, do not define a view item definition
            if (newDefinitions.Count == 0)
                return null;

            // We have information and are ready to modify our existing def
            viewDefinition.Title = viewTitle;
            // The title doubles as the view name.
            viewDefinition.Name = viewTitle;
            viewDefinition.ViewColumnDefinitions = newDefinitions;

            return viewDefinition;
        }

        /// <summary>
        /// Create a view definition based on the field and definition in a feed.
        /// </summary>
        public ViewDefinition GetViewDefinition(Feed feed)
        {
            if (feed == null)
                return null;

            // Create some helper object for constructing the info
            ViewFeedBuilder viewBuilder = new ViewFeedBuilder();
            // The builder fills ViewFields from the feed, and the feed title becomes the view
            // title.
            viewBuilder.Build(feed);

            if (viewBuilder.ViewFields == null)
                return null;

            return GetViewDefinition(feed.TitleText, viewBuilder.ViewFields);
        }

        /// <summary>
        /// Create a view definition based on virtualization information that it obtained from a service.
        /// </summary>
        public ViewDefinition GetViewDefinition(VirtualizationInfo virtInfo)
        {
            ViewFieldDefinitionList definitions = ViewFeedBuilder.BuildViewFieldDefinitionList(virtInfo);

            // The view title is fixed because virtualization info carries no title; an empty or
            // null definition list makes this return null.
            return GetViewDefinition("generated", definitions);
        }
    }
}
