// Named by `using static BrasaRex.Data.Constant` in TransferSwiftSpecifyAmountPage.Usings.xaml.cs; the code reads no member of it.
namespace BrasaRex.Data
{
    public static class Constant { }
}
