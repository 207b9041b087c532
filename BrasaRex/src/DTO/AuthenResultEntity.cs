/*
 * Extends ResultEntity with a dynamic token string and a nullable user type.
 */
namespace BrasaRex.DTO
{
    public class AuthenResultEntity : ResultEntity
    {
        public string DynamicToken { get; set; }
        public int? UserType { get; set; }
    }
}
