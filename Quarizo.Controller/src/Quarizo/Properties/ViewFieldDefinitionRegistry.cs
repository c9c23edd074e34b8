/*
 * A settings class over ApplicationSettingsBase that exposes one user-scoped value,
 * MirViewFieldDefinitions, through a shared Default instance. Reads and writes go through the base
 * indexer by setting name, and per-user values are persisted when the base Save method is called.
 */
using System.Configuration;

namespace Quarizo.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class ViewFieldDefinitionRegistry : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized returns a wrapper whose members lock, so concurrent callers share one
        /// instance.
        /// </summary>
        private static ViewFieldDefinitionRegistry defaultInstance = ((ViewFieldDefinitionRegistry)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ViewFieldDefinitionRegistry())));
        
        public static ViewFieldDefinitionRegistry Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Quarizo.Model.ViewFieldDefinitionList MirViewFieldDefinitions {
            get {
                return ((global::Quarizo.Model.ViewFieldDefinitionList)(this["MirViewFieldDefinitions"]));
            }
            set {
                this["MirViewFieldDefinitions"] = value;
            }
        }
    }
}
