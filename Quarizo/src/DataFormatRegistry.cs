/*
 * Loads formats into the registry, a dictionary from set name to format list whose empty name
 * holds Known. One path copies formats out of a static list on a type in another assembly,
 * matching public properties by name through reflection. The other builds formats from CLR types
 * with FromType and files them under a given set. Formats built either way are registered in Known
 * through EndInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Collections;

namespace Quarizo
{
    partial class DataFormat
    {
      public class DataFormatRegistry : Dictionary<string, DataFormatList>
      {
         #region legacy-specific initialize


         /// <summary>
         /// Copies only the property names listed below and ignores all others. Values are cast
         /// directly, so a property of an unexpected type throws InvalidCastException. "Priority"
         /// and "GuessPriority" both write Priority, so when both exist, whichever reflection
         /// returns later wins.
         /// </summary>
         public static void UpdateDataFormat(DataFormat df, object sourceDf, Type legacyDfType)
         {
            foreach (PropertyInfo pi in legacyDfType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
               object val = pi.GetValue(sourceDf, null);
               switch (pi.Name)
               {
                  case "Name":
                     df.Name = (string)val;
                     break;
                  case "SchemaType":
                     df.SchemaType = (string)val;
                     break;
                  case "Schema":
                     df.Schema = (string)val;
                     break;
                  case "SchemaVersion":
                     df.SchemaVersion = (string)val;
                     break;
                  case "UserData":
                     df.UserData = new DataFormat.UserDataList((IEnumerable<DictionaryEntry>)val);
                     // After the user data is copied, an existing svnLocation entry is rewritten
                     // by replacing one fixed path segment with another.
                     if(df.SvnLocation != null)
                     {
                        df.UserData.Update("svnLocation", df.SvnLocation.Replace("/Client/trunk/", "/Releases/Apollo-MIR-1.1.1/Client-1.0.59.4/"));
                     }
                     break;
                  case "Priority":
                  case "GuessPriority":
                     df.Priority = (int)val;
                     break;
                  case "MimeType":
                     df.MimeType = (string)val;
                     break;
                  case "DefaultFilePrefix":
                     df.DefaultFilePrefix= (string)val;
                     break;
                  case "DefaultFileExtension":
                     df.DefaultFileExtension = (string)val;
                     break;
               }
            }
         }

         /// <summary>
         /// Adds data formats by wrapping 
         /// </summary>
         public IEnumerable<DataFormat> AddFromAssembly(
            string legacyAssembly,
            string dataFormatTypeName,
            string staticDataFormatListPropertyName,
            int priorityAdjustment,
            Predicate<DataFormat> match)
         {
            // Lazy: the assembly loads only when the result is enumerated. A relative name not
            // found from the current directory is resolved against the application directory.
            if(!Path.IsPathRooted(legacyAssembly) && !File.Exists(legacyAssembly))
               legacyAssembly = Path.Combine(AssemblyUtils.GetApplicationDir(), legacyAssembly);
            Assembly assbly = Assembly.LoadFrom(legacyAssembly);
            Type legacyDfType = assbly.GetType(dataFormatTypeName);
            PropertyInfo dfKnown = legacyDfType.GetProperty(staticDataFormatListPropertyName);

            // The property is static, so the target argument is ignored.
            object knownObj = dfKnown.GetValue(legacyDfType, null);
            IEnumerable knownList = (IEnumerable) knownObj;
            foreach (object knownDf in knownList)
            {
               // Get rid of the cast exception namespace ambiguity by copying info to a native DF object
               DataFormat df = new DataFormat(false);
               // Each copy starts unregistered. Only copies passing match get the priority
               // adjustment and are registered in Known by EndInit; match sees the priority before
               // adjustment.
               df.BeginInit();
               UpdateDataFormat(df, knownDf, legacyDfType);
               if (match(df))
               {
                  df.Priority += priorityAdjustment;
                  df.EndInit();
                  yield return df;
               }
            }
         }
         #endregion legacy-specific initialize

         #region code-specific initialize
         /// <summary>
         /// The set list is created on demand. FromType registers each matching type's format in
         /// Known, and it may file the format into sets named by its attributes, regardless of the
         /// set argument and replaceExisting.
         /// </summary>
         public void AddFromTypes(string set, IEnumerable<Type> types, Predicate<Type> match, bool replaceExisting)
         {
            if (!ContainsKey(set))
               this[set] = new DataFormatList();
            DataFormatList list = this[set];
            foreach (Type type in types)
            {
               if (!match(type))
                  continue;
               DataFormat df = FromType(type);
               // Contains uses DataFormat.Equals. With replaceExisting, the old entry is removed
               // and the new one is added in its place at the end.
               if (list.Contains(df))
               {
                  if (!replaceExisting)
                     continue;
                  list.RemoveAll(delegate(DataFormat d) { return df.Equals(d); });
               }
               list.Add(df);
            }
         }
         #endregion code-specific initialize
      }
    }
}
