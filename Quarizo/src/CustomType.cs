using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Quarizo {

  /// <summary>
  /// A type that can be used to load and create customizable objects.
  /// </summary>
  public class CustomType {
		
    private string typeString;
    private Type type;
    private Exception loadException;

    public CustomType() {
      ThrowOnTypeLoadError = true;
    }

    public CustomType(string typeString) {
      this.typeString = typeString;
      ThrowOnTypeLoadError = true;
    }

    public CustomType(Type type) {
      Type = type;
      ThrowOnTypeLoadError = true;
    }

    /// <summary>
    /// Returns the type description string of a type.
    /// </summary>
    /// <param name="t">Type</param>
    /// <returns>Type string</returns>
    public static string GetTypeString(System.Type t) {
      // Builds the short form "FullName, AssemblyName" without version, culture or key, e.g.
      // "Quarizo.Hex, Quarizo". Type.GetType then resolves it against whichever version loads.
      AssemblyName name = t.Assembly.GetName();
      if (name == null)
        return t.AssemblyQualifiedName;
      return string.Format("{0}, {1}", t.FullName, name.Name);
    }

    /// <summary>
    /// The type description string of the format "Type, AssemblyName".
    /// </summary>
    [XmlAttribute("type")]
    public string TypeString
    {
      get { return typeString; }
      set { typeString = value; }
    }

    /// <summary>
    /// Loads the Type object based upon the type description string.
    /// </summary>
    /// <param name="typeString">Type description string</param>
    /// <param name="throwOnError">Throw an exception on type load error</param>
    /// <returns>Loaded Type object</returns>
    public static Type LoadType(string typeString, bool throwOnError) {
      Type t = null;
      // For null or empty input, this throws when asked to and returns null otherwise.
      if (string.IsNullOrEmpty(typeString)) {
        if (throwOnError) throw new ArgumentNullException("typeString");
      }
      else {
        // With throwOnError false, an unknown type gives null.
        return Type.GetType(typeString, throwOnError);
      }

      return t;
    }

    /// <summary>
    /// Throws an exception if the Type cannot be loaded.
    /// </summary>
    public bool ThrowOnTypeLoadError {
      get;
      set;
    }

    /// <summary>
    /// Type load implementation.
    /// </summary>
    /// <param name="throwOnError">Throw an exception on type load error</param>
    /// <returns></returns>
    protected virtual Type LoadMyType(bool throwOnError) {
      return LoadType(TypeString, throwOnError);
    }

    /// <summary>
    /// Type object.
    /// </summary>
    [XmlIgnore]
    public virtual Type Type {
      get {
        try {
          // The cached type is reloaded when its assembly-qualified name no longer starts with
          // typeString. This happens after TypeString is set to a different name. The short form
          // is a prefix of the full name.
          if (type == null || !type.AssemblyQualifiedName.StartsWith(typeString)) {
            if (typeString == null) {
              return null;
            }
            type = LoadMyType(ThrowOnTypeLoadError);
          }
        }
        catch (Exception e) {
          loadException = e;
          return null;
        }
        return type;
      }
      set {
        type = value;

        if (type == null) {
          typeString = null;
          return;
        }

        // Assigning a Type rewrites TypeString in the short form.
        typeString = CustomType.GetTypeString(type);
      }
    }

    /// <summary>
    /// Returns any type load or conversion errors.
    /// </summary>
    /// <returns>Load exception or null</returns>
    public Exception GetLoadException() {
      return loadException;
    }

    public override string ToString() {
      // A stored load error takes precedence over the type name.
      if (loadException != null)
        return string.Format("Error loading \"{0}\": {1}", typeString, loadException.Message);
      return string.Format("{0}", Convert.ToString(type) ?? typeString ?? base.ToString());
    }

  }
}
