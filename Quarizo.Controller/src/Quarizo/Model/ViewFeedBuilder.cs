/*
 * Turns an Atom feed into view items described by view field definitions. Build first derives the
 * field definitions from the feed's virtualization info. It reuses definitions already held in a
 * shared, persisted registry and adds new ones to it. It then builds one view item per readable
 * entry. The registry lives in static settings, so definition building is serialised by a lock and
 * saved after each build.
 */
using System;

using Quarizo.Web.Atom;
using Quarizo.Web;
using Quarizo.Model;
using Quarizo.Properties;

namespace Quarizo.Model
{
    public class ViewFeedBuilder
    {
        /// <summary>
        /// Backed by the Default settings instance; assigning a list saves the settings
        /// immediately.
        /// </summary>
        public static ViewFieldDefinitionList ViewFieldDefinitionRegistry
        {
            get
            {
                return Quarizo.Properties.ViewFieldDefinitionRegistry.Default.MirViewFieldDefinitions;

            }
            set
            {
                Quarizo.Properties.ViewFieldDefinitionRegistry.Default.MirViewFieldDefinitions = value;
                Quarizo.Properties.ViewFieldDefinitionRegistry.Default.Save();
            }
        }

        public static void SaveViewFieldDefinitions()
        {
            Quarizo.Properties.ViewFieldDefinitionRegistry.Default.Save();
        }

        public ViewItemList ViewItems
        {
            get
            {
                return viewItems;
            }
        }

        public ViewFieldDefinitionList ViewFields
        {
            get
            {
                return viewFields;
            }
        }

        /// <summary>
        /// Replaces the field definitions on each call, but viewItems is never cleared, so items
        /// from earlier calls remain and new ones are appended. Items are built only when at least
        /// one field definition resulted.
        /// </summary>
        public void Build(Feed feed)
        {
            viewFields = BuildViewFieldDefinitionList(feed);

            if (viewFields.Count > 0)
            {
                viewItems.ViewFields = viewFields;
                BuildViewItemList(feed);
            }
        }

        void BuildViewItemList(Feed feed)
        {
            // An entry-less feed is rejected here, but only after field definitions were built and
            // saved.
            if (feed == null || feed.Entries == null || feed.Entries.Count == 0)
                throw new System.ApplicationException("Not a valid feed");

            ViewItemBuilder viewItemBuilder = new ViewItemBuilder();
            viewItemBuilder.ViewFieldDefinitions = this.viewFields;
            ViewItem viewItem;

            foreach( Entry entry in feed.Entries )
            {
                try
                {
                    viewItem = viewItemBuilder.BuildViewItem( entry );

                    // Builder results of null are skipped, just as entries that throw are.
                    if(viewItem != null)
                        viewItems.Add(viewItem);
                }
                catch(Exception)
                {
                    // ignore any entries that have problems being read
                }
            }

        }

        /// <summary>
        /// Builds a placeholder item carrying the exception and its message when present. It has a
        /// single field named name whose value is Error, for showing a failure in place of real
        /// rows.
        /// </summary>
        public ViewItem GetErrorItem(Exception ex)
        {
            ViewItem viewItem = new ViewItem();
            viewItem.HasError = true;
            viewItem.Exception = ex;
            if (ex != null)
                viewItem.ErrorMessage = ex.Message;

            ViewFieldDefinition definition = new ViewFieldDefinition();
            definition.DisplayName = "name";

            ViewField viewField = new ViewField();
            viewField.Definition = definition;
            viewField.Value = "Error";

            viewItem.ViewFields = new ViewFieldList();
            viewItem.ViewFields.Add(viewField);
            return viewItem;

        }

        /// <summary>
        /// Guards the shared static registry so concurrent builds neither interleave their
        /// additions nor save mid-build.
        /// </summary>
        static object lockBuild = new object();

        public static ViewFieldDefinitionList BuildViewFieldDefinitionList( Quarizo.VirtualizationInfo virtInfo )
        {
            // A null virtualization info yields null instead of the exception the inner builder
            // would throw.
            if( virtInfo == null )
                return null;

            lock( lockBuild )
            {
                ViewFieldDefinitionList viewFields = BuildViewFieldDefinitions( virtInfo );

                if( viewFields != null )
                    SaveViewFieldDefinitions();

                return viewFields;
            }
        }

        static ViewFieldDefinitionList BuildViewFieldDefinitions( Quarizo.VirtualizationInfo virtInfo )
        {
            if( virtInfo == null ||
                virtInfo.Fields == null )
                throw new System.ApplicationException( "Not a valid virtualizationInfo" );

            // Assigning through the property also saves the empty registry.
            if( ViewFieldDefinitionRegistry == null )
                ViewFieldDefinitionRegistry = new ViewFieldDefinitionList();

            ViewFieldDefinitionList viewFields = new ViewFieldDefinitionList();

            FieldList fields = virtInfo.Fields;

            ViewFieldDefinition def;
            ViewFieldDefinitionBuilder builder;

            // Example: field A already registered, B new and valid, and C new without a type give
            // [A, B]; the registry gains B and C is dropped.
            foreach( Field field in fields )
            {
                // if the field has already been cached, use existing definition.
                if( ViewFieldDefinitionRegistry.IsFieldAvailable( field.Name ) )
                {
                    def = ViewFieldDefinitionRegistry.GetiewFieldDefinition( field.Name );

                    if( def != null )
                        viewFields.Add( def );
                }
                else
                {
                    builder = new ViewFieldDefinitionBuilder();
                    builder.Build( field );

                    // Only definitions with a name and a type are kept, so malformed fields vanish
                    // silently.
                    if( builder.FieldDefinition != null &&
                        !string.IsNullOrEmpty( builder.FieldDefinition.FieldName ) &&
                        builder.FieldDefinition.FieldType != null )
                    {
                        viewFields.Add( builder.FieldDefinition );
                        ViewFieldDefinitionRegistry.Add( builder.FieldDefinition );
                    }
                }
            }

            return viewFields;

        }

        ViewFieldDefinitionList BuildViewFieldDefinitionList(Feed feed)
        {
            if (feed == null ||
                feed.VirtualizationInfo == null)
                throw new System.ApplicationException("Not a valid feed");

            return BuildViewFieldDefinitionList( feed.VirtualizationInfo );
        }

        ViewItemList   viewItems = new ViewItemList();
        ViewFieldDefinitionList viewFields = new ViewFieldDefinitionList();


    }
}
