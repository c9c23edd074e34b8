namespace Quarizo {
  /// <summary>
  /// A custom type which can be used to create an object instance and configure it with properties.
  /// </summary>
  public class CustomFactory : CustomInstance {
  }

}
