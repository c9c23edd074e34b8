using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;

namespace Quarizo {

  /// <summary>
  /// A custom type with properties that can be set on it's creation.
  /// </summary>
  public class CustomInstance : CustomType {
    /// <summary>
    /// Null until set or deserialized from "Set" elements. Configure treats null as nothing to set.
    /// </summary>
    private PropertySettingList properties;
    /// <summary>
    /// Property which is used to set another property on the created object.
    /// </summary>
    public class PropertySetting {
      private string name;
      /// <summary>
      /// Name of another property to set.
      /// </summary>
      [XmlAttribute("name")]
      public string Name {
        get { return name; }
        set { name = value; }
      }
      private object value;
      /// <summary>
      /// Value of the other property being set.
      /// </summary>
      public object Value {
        get { return value; }
        set { this.value = value; }
      }
    };
    public class PropertySettingList : List<PropertySetting> { }

    public CustomInstance() {
    }

    public CustomInstance(string typeString)
      : base(typeString) {
    }

    public CustomInstance(Type type)
      : base(type) {
    }
    
    /// <summary>
    /// Other properties on this object that are set as part of the creation of this object.
    /// </summary>
    [XmlElement("Set")]
    public PropertySettingList Properties {
      get { return properties; }
      set { properties = value; }
    }

    public void Configure(Object o) {
      // Errors go to standard error.
      Configure(o, Console.Error);
    }

    /// <summary>
    /// Sets the property values on an object based upon this custom instance configuration.
    /// </summary>
    /// <param name="o">Object to configure</param>
    public void Configure(Object o, TextWriter errorOutput) {
      // Reading Type may load it. A failed load yields null and throws here.
      if(Type == null) {
        throw new ArgumentNullException("Type is not initialized");
      }
      if (o == null) {
        throw new ArgumentNullException("o");
      }
      // The object's runtime type must be Type or derive from it.
      if (!Type.IsAssignableFrom(o.GetType())) {
        throw new ApplicationException(string.Format("Object must be a {0}", Type));
      }
      if (this.Properties == null) {
        return;
      }

      // Settings are applied one by one. Unknown property names are skipped silently, and a
      // failing setting is written to errorOutput while the rest still run.
      foreach (PropertySetting p in this.Properties) {
        try {
          PropertyInfo pi = Type.GetProperty(p.Name);
          if (pi == null)
            continue;
          pi.SetValue(o, p.Value, null);
        }
        catch (Exception e) {
          // Writes the setting and the message, then the full exception on the next line.
          errorOutput.WriteLine(string.Format("{1}:{2}{0}{3}", Environment.NewLine, p, e.Message, e));
        }
      }
    }

    /// <summary>
    /// Creates an instance of the object type and sets the property values based upon this custom instance configuration.
    /// </summary>
    /// <returns>Object of the instance Type or null</returns>
    public Object CreateAndConfigure() {
      if (Type == null) {
        return null;
      }
      // Requires a public parameterless constructor. Creation errors are not caught.
      object o = Activator.CreateInstance(Type);
      Configure(o);
      return o;
    }

  }
}
