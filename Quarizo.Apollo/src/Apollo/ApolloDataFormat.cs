/*
 * Extends DataFormat with static access to named lists of formats and helpers that fill or derive
 * them. The static constructor and InitializeKnownMimeTypesFromDataFormatsDatabase both call
 * InitDataFormatRegistry, so registry setup runs before the type is first used and can be run
 * again on demand. ResultDataOnly, DiffRecognized and TimeLineRecognized look up lists by set name
 * in the inherited Sets. LoadXsdDataFormats adds formats from an assembly to Sets. AliasByURI
 * derives rewritten copies of formats whose schema locations contain a given substring.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using Quarizo.Apollo.Properties;
using System.Diagnostics.CodeAnalysis;

namespace Quarizo.Apollo
{
    public class ApolloDataFormat : DataFormat
    {
        private static readonly string SvnSchemasTag = Settings.Default.SvnSchemasTag;

        /// <summary>
        /// The runtime runs a static constructor once, before the first static member access or
        /// instance creation, so the set properties below are never read before
        /// InitDataFormatRegistry has run.
        /// </summary>
        static ApolloDataFormat()
        {
            InitDataFormatRegistry();
        }

        public static void InitializeKnownMimeTypesFromDataFormatsDatabase()
        {
            InitDataFormatRegistry();
        }

        /// <summary>
        /// Hands each format to Alias with a delegate that returns a rewritten clone, or null when
        /// neither Schema nor the noNamespaceSchemaLocation user-data entry contains currentString.
        /// Example: Schema "base/v2/item.xsd", currentString "v2", legacyString "v1" gives a clone
        /// whose Schema is "base/v1/item.xsd", and df.Schema itself is not reassigned.
        /// </summary>
        private static IEnumerable<DataFormat> AliasByURI(IEnumerable<DataFormat> dataFormats, int priority, string currentString, string legacyString)
        {
            return Alias(dataFormats, priority, delegate(DataFormat df)
            {
                // A format without a schema yields null here, even if its
                // noNamespaceSchemaLocation would match.
                if (null == df.Schema) return null;
                string noNamespaceSchemaLocation = null;
                if (null != df.UserData)
                {
                    noNamespaceSchemaLocation = df.UserData["noNamespaceSchemaLocation"] as string;
                }
                bool updated = false;
                DataFormat dfCopy = (DataFormat)df.Clone();
                if (df.Schema.Contains(currentString))
                {
                    dfCopy.Schema = df.Schema.Replace(currentString, legacyString);
                    updated = true;
                }
                if (null != noNamespaceSchemaLocation && noNamespaceSchemaLocation.Contains(currentString))
                {
                    dfCopy.UserData.Update("noNamespaceSchemaLocation", noNamespaceSchemaLocation.Replace(currentString, legacyString));
                    updated = true;
                }
                // The delegate returns null rather than an unchanged clone when neither
                // replacement happened; updated records whether either branch ran.
                if (!updated) return null;
                else return dfCopy;
            });
        }

        private static void InitDataFormatRegistry()
        {
        }

        [Publish]
        public static DataFormatList ResultDataOnly
        {
            // Sets is cast to a dictionary keyed by set name, so a name that was never registered
            // makes the indexer throw KeyNotFoundException; TimelineItem joins the
            // "ResultDataOnly" set through its MemberOf value.
            get { return ((Dictionary<string, DataFormatList>)Sets)["ResultDataOnly"]; }
        }

        [Publish]
        public static DataFormatList DiffRecognized
        {
            get { return ((Dictionary<string, DataFormatList>)Sets)["DiffRecognized"]; }
        }

        [Publish]
        public static DataFormatList TimeLineRecognized
        {
            get { return ((Dictionary<string, DataFormatList>)Sets)["TimeLineRecognized"]; }
        }

        /// <summary>
        /// Convenience method to quickly generate a list of XSD data formats.
        /// </summary>
        /// <param name="basePriority">This priority will be assigned to the first item in the list.  
        /// Each succeeding item will receive a successively lower priority by one step.</param>
        /// <param name="assemblyPath">The full pathname of the assembly, to be used for 
        /// loading embedded XSD resources.</param>
        public static IEnumerable<DataFormat> LoadXsdDataFormats(int basePriority, string assemblyPath)
        {
            // The filter admits only formats whose SchemaType is exactly "xsd" in an ordinal,
            // case-sensitive match, so other schema types in the assembly are not added.
            return Sets.AddFromAssembly(assemblyPath, typeof(DataFormat).FullName, "Known", basePriority,
                delegate(DataFormat df)
                {
                    return df.SchemaType == "xsd";
                });
        }
    }
}
