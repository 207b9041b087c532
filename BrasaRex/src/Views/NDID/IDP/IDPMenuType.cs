/*
 * Menu entries Pending, Completed, Rejected and DStatement, numbered 0 to 3.
 */
namespace BrasaRex.Views.NDID.IDP
{
    public enum IDPMenuType {
        Pending,
        Completed,
        Rejected,
        DStatement
    }
}
