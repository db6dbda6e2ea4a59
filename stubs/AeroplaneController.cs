// Stand-in for the aeroplane controller of Unity's Standard Assets, which can't be had here: a behaviour
// that the HUD switches on and off, with no flight model behind it. The two Standard Assets namespaces
// that the scripts only name in a using are declared here.
namespace UnityStandardAssets.Effects { }
namespace UnityStandardAssets.CrossPlatformInput { }

namespace UnityStandardAssets.Vehicles.Aeroplane
{
    public class AeroplaneController : UnityEngine.MonoBehaviour { }
}
