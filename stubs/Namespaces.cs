// Empty namespaces that the scripts only name in `using` (their stand-ins need no members).
namespace UnityEngine.Purchasing { }
namespace UnityEngine.Purchasing.Security { }
namespace UnityEngine.SocialPlatforms { }
namespace Facebook.Unity { }
namespace Sirenix.Utilities { }
