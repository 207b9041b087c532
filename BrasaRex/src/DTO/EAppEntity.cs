/*
 * Declares an entity that adds no members of its own to BaseEntity.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.DTO
{
    public class EAppEntity:BaseEntity
    {
        public EAppEntity()
        {
        }
    }
}
