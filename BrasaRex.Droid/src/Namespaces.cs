// Namespaces that only `using` lines of this project name and that no referenced assembly declares.
namespace Com.Android.DeskClock { }
namespace Com.ViewPagerIndicator { }
namespace AndroidX.Core.Content { }
namespace Javax.Crypto.Spec { }
namespace Javax.Security.Cert { }
namespace Android.Preferences { }
namespace BrasaRex.Helpers { }
namespace BrasaRex.Repository { }
