/*
 * Loads a provider-model feature from its configuration section once, picking the default provider
 * by name, and otherwise keeps a built-in default instance. The section type's
 * ConfigurationSectionName attribute says where the section lives, and ProviderFeatureSection
 * supplies the "providers" list and "defaultProvider" name that Initialize reads.
 */
using System;
using System.Reflection;
using log4net;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Quarizo.Properties;

namespace Quarizo {

  public class GenericProvider<TProvider, TConfigSection, TDefaultProvider>
    where TProvider : ProviderBase
    where TConfigSection : ProviderFeatureSection
    where TDefaultProvider : TProvider, new() {

    private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Static fields are per closed generic type, so each combination of type arguments has its own
    /// providers, provider and initialized flag.
    /// </summary>
    static ProviderCollection<TProvider> providers;

    public static ProviderCollection<TProvider> Providers {
      get { return providers; }
      set { providers = value; }
    }
    /// <summary>
    /// Stays in use when Initialize finds no section; Providers then remains null.
    /// </summary>
    private static TProvider provider = new TDefaultProvider();

    public static TProvider Provider {
      get { return provider; }
      set { provider = value; }
    }

    private static bool initialized = false;
    protected static void Initialize() {

      if (initialized)
        return;

      var section = default(TConfigSection);

      var sectionName = ConfigurationSectionNameAttribute.FromType(typeof(TConfigSection));
      if (sectionName == null)
        throw new Exception("You must declare a ConfigurationSectionName attribute on the Provider configuration section type.");

      section = ConfigurationManager.GetSection(sectionName) as TConfigSection;
      if (section != null) {
        providers = new ProviderCollection<TProvider>();
        ProvidersHelper.InstantiateProviders(section.Providers, providers, typeof(TProvider));
        // ProviderCollection's indexer yields null for an unknown name, so a defaultProvider not
        // listed among the providers leaves Provider null.
        provider = providers[section.DefaultProvider];
      }
      // Set even when no section exists, so later calls never retry the lookup.
      initialized = true;
    }

  }

  public abstract class ProviderFeatureSection : ConfigurationSection {
    private readonly ConfigurationProperty defaultProvider = new ConfigurationProperty("defaultProvider", typeof(string), null);
    private readonly ConfigurationProperty providers = new ConfigurationProperty("providers", typeof(ProviderSettingsCollection), null);
    private ConfigurationPropertyCollection properties = new ConfigurationPropertyCollection();
    
    public ProviderFeatureSection() {
      properties.Add(providers);
      properties.Add(defaultProvider);
    }

    [ConfigurationProperty("defaultProvider")]
    public string DefaultProvider {
      get { return (string)base[defaultProvider]; }
      set { base[defaultProvider] = value; }
    }

    [ConfigurationProperty("providers")]
    public ProviderSettingsCollection Providers {
      get { return (ProviderSettingsCollection)base[providers]; }
    }

    /// <summary>
    /// Returning this collection makes the configuration system read and write the two properties
    /// declared above.
    /// </summary>
    protected override ConfigurationPropertyCollection Properties {
      get { return properties; }
    }
  }

}
