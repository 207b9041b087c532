/*
 * Share needs a content URL; the title, description and image URL default to null.
 */
namespace BrasaRex.Services
{
    public interface IFacebookService
    {
        void Share(string contentURL, string contentTitle = null, string contentDescription = null, string imageURL = null);
    }
}
