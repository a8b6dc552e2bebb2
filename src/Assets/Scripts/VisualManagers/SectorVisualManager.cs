/*
 * Switches the displayed sector, either instantly or with a timed warp effect. It exposes itself
 * through a static instance that is set in Awake and cleared in OnDestroy. SetVisualToSector picks
 * the new visual and warps the old one out. With the effect, it starts a timer, particles and a
 * warp overlay; Update then blends the skybox tint and exposure until the timer ends, and
 * afterwards warps the new visual in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SectorVisualManager : MonoBehaviour
{
    public static SectorVisualManager instance { get; private set; }

    [SerializeField]
    private SectorVisual[] visuals = new SectorVisual[7];
    [SerializeField]
    private float changeSectorTime = 2.0f;
    [SerializeField]
    private ParticleSystem warpParticles;
    [SerializeField]
    private Material skyboxMaterial;
    [SerializeField]
    private CameraPanner cameraPanner;
    [SerializeField]
    private CanvasGroupController warpCanvas;
    private IxvenixTimer changeTimer = new IxvenixTimer();
    private SkyboxMod fromSkyboxMod;
    private SkyboxMod toSkyboxMod;
    /// <summary>
    /// True while a warp effect is running; Update does nothing otherwise.
    /// </summary>
    private bool fadeOn = false;

    public SectorVisual currentVisual {get; private set;}

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
	
	// Update is called once per frame
	void Update () {
        if (fadeOn)
        {
            changeTimer.Update();
            if (changeTimer.IsComplete)
            {
                currentVisual.WarpIn();
                SetSkyboxTint(toSkyboxMod.tint);
                SetSkyboxExposure(toSkyboxMod.exposure);
                cameraPanner.RandomizeCameraRotation();
                warpCanvas.Hide(0.3f);
                fadeOn = false;
            }
            else
            {
                float percentFade = changeTimer.PercentComplete();
                // Lerp clamps its factor to the range 0 to 1, so the blend never goes past the
                // target tint or exposure.
                SetSkyboxTint(Color.Lerp(fromSkyboxMod.tint, toSkyboxMod.tint, percentFade));
                SetSkyboxExposure(Mathf.Lerp(fromSkyboxMod.exposure, toSkyboxMod.exposure, percentFade));
            }
        }
	}

    public void SetVisualToSector(Sector sector, bool showEffect = true)
    {
        SectorVisual newVisual = visuals[(int)sector-1];
        bool currentVisualNotNull = currentVisual != null;

        // The effect runs only when there is a visual to warp from, so the first call always
        // switches instantly.
        fadeOn = showEffect && currentVisualNotNull;
        if (fadeOn)
        {
            AudioManager.PlaySound(AudioManager.SoundEffect.PortalTravel);
            fromSkyboxMod = currentVisual.skyboxMod;
            toSkyboxMod = newVisual.skyboxMod;
            warpParticles.Play();
            changeTimer.StartTimerBySeconds(changeSectorTime);
            warpCanvas.Show(changeSectorTime);
        }
        else
        {
            SetSkyboxTint(newVisual.skyboxMod.tint);
            SetSkyboxExposure(newVisual.skyboxMod.exposure);
            newVisual.WarpIn(true);
        }

        if (currentVisual != newVisual && currentVisualNotNull)
        {
            // Without the effect, the old visual is disabled at once; with it, the old visual
            // plays its exit animation first.
            currentVisual.WarpOut(!showEffect);
        }
        currentVisual = newVisual;
    }

    private void SetSkyboxTint(Color color)
    {
        skyboxMaterial.SetColor("_Tint", color);
    }

    private void SetSkyboxExposure(float exposure)
    {
        skyboxMaterial.SetFloat("_Exposure", exposure);
    }
}
