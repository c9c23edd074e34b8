/*
 * Narrows the base provider collection so lookup by name returns T, cast through object; Add just
 * delegates to the base.
 */
using System.Reflection;
using log4net;
using System.Configuration.Provider;

namespace Quarizo {
	public class ProviderCollection<T> : ProviderCollection where T : System.Configuration.Provider.ProviderBase {

		private static ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public override void Add(ProviderBase provider) {

      base.Add(provider);
		}

    public new T this[string name] {
      get {
        return (T)(object)base[name];
      }
    }
	}
}
