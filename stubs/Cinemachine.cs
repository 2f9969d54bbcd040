// Plain stand-in for Cinemachine's virtual camera (not the package): only the lens that the scripts set.
namespace Cinemachine;

public struct LensSettings
{
    public float FieldOfView;
}

public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
{
    public LensSettings m_Lens;
}
