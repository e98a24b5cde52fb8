// Stand-ins for the namespaces of Unity Ads and DOTween, which the game names but does not call.
namespace UnityEngine.Advertisements
{
}

namespace DG.Tweening
{
}
