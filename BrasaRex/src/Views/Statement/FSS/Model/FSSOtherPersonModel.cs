/*
 * One other person named on the certificate, sent as an applicant.
 */
namespace BrasaRex.Views.Statement.FSS.Model
{
    public class FSSOtherPersonModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
    }
}
