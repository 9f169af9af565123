// Stand-in for the uCPf colour-picker asset: only the colour that is picked.
namespace uCPf
{
    public class ColorPicker : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
