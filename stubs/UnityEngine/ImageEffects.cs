// A plain stand-in of Unity's Standard Assets image effects: nothing is rendered here.
namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : UnityEngine.MonoBehaviour { }
	public class DepthOfField : UnityEngine.MonoBehaviour { }
}
