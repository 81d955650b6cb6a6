// A stand-in for Vuforia, the AR tracker: four characters import its namespace and call nothing in it.
namespace Vuforia
{
	public class VuforiaBehaviour : UnityEngine.MonoBehaviour { }
}
