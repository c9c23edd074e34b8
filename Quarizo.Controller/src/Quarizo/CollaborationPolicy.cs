/*
 * Holds one setting, UpdateContainers, which picks one of Never, IfNotFocused, Always or Ask; each
 * new instance starts at Never.
 */
namespace Quarizo
{
	public class CollaborationPolicy
	{
        public enum UpdatePolicy
        {
            Never,
            IfNotFocused,
            Always,
            Ask
        }

        #region Private members

        private UpdatePolicy updateContainers = UpdatePolicy.Never;

        #endregion //End of private members

        #region Properties

        public UpdatePolicy UpdateContainers
        {
            get { return updateContainers; }
            set { updateContainers = value; }
        }

        #endregion //End of properties
	}
}
