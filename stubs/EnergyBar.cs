// Stand-in for the energy bar shader effect (_2dxFX_EnergyBar): holds how full the bar is.
public class _2dxFX_EnergyBar : UnityEngine.MonoBehaviour
{
    public float BarProgress;
}
