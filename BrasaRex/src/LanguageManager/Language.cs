// Types that TransferSwiftSpecifyAmountPage.Usings.xaml.cs names in its `using static` lines; the code reads no member of them.
namespace BrasaRex.LanguageManager
{
    public static class Language { }
    public static class LanguageTransferSwift { }
    public static class LanguageSelectDate { }
    public static class LanguageSearchResult { }
    public static class LanguageCollection { }
}
