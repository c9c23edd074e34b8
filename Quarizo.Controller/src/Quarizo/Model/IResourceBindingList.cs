namespace Quarizo.Model
{
    /// <summary>
    /// Finds items in a bound list by address and resets them so bound views refresh.
    /// </summary>
    public interface IResourceBindingList
    {
        /// <summary>
        /// Returns the index of the item with this address; the ToRemove form matches the address
        /// used for removal.
        /// </summary>
        int FindByAddress(string href);

        int FindByAddressToRemove(string href);

        /// <summary>
        /// Resets a item back to its unedited state
        /// </summary>
        /// <param name="position">Position of item to reset</param>
        void ResetItem(int position);

        void ResetBindings();
    }
}
