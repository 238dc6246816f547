// Stand-in for DynamicLight2D: the light whose colour the player sets. Nothing is lit.
namespace DynamicLight2D
{
    public class DynamicLight : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Color LightColor;
    }
}
