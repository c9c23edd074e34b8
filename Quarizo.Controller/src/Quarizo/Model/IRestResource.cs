using Quarizo.Web;

namespace Quarizo.Model
{
    /// <summary>
    /// Resource that is restful and supports delete
    /// </summary>
    public interface IRestResource : IAddressable
    {
        /// <summary>
        /// Deletes the resource at its address.
        /// </summary>
        void Delete();
    }
}
