/*
 * The component fades a speed particle effect in and out. Awake caches the particle system, its
 * renderer and its main module, then hides the effect. Update takes the speed from
 * TrainController, or from the lead wagon's rigidbody during a crash. It shows the effect above
 * speedForBeginWzhuh and ramps its tint alpha along a power curve up to maxAlphaOfParticles at
 * maxSpeed. Below the threshold the effect is hidden.
 */
using UnityEngine;

public class ParticleSpeed : MonoBehaviour
{
    // смена скорости для партиклов самого поезда
    public GameObject wzhuhGO;

    private ParticleSystem wzhuh;
    /// <summary>
    /// Setting properties on this module writes through to the particle system, so caching it once
    /// in Awake is enough.
    /// </summary>
    private ParticleSystem.MainModule wzhuhMain;
    private ParticleSystemRenderer wzhuhRenderer;

    float factSpeed;

    public Rigidbody locomotive;
    public float speedForBeginWzhuh = 28f;
    public float maxAlphaOfParticles = 0.4f;

    public float pow = 2f;
    
    private void Awake()
    {
        wzhuh = wzhuhGO.GetComponent<ParticleSystem>();
        wzhuhRenderer = wzhuhGO.GetComponent<ParticleSystemRenderer>();
        wzhuhMain = wzhuh.main;

        wzhuhGO.SetActive(false);
    }

    private void Start()
    {
        // Replaces any inspector value with the first wagon's rigidbody.
        locomotive = TrainController.Instance.wagonsRB[0];
    }

    private void Update()
    {
        if (!TrainController.Instance.epicCrash)
        {
            factSpeed = TrainController.Instance.speed;
        }
        else
        {
            factSpeed = locomotive.velocity.magnitude;
            if (locomotive.velocity.magnitude > 0)
            {
                // During a crash the effect points along the locomotive's actual velocity. A zero
                // velocity is skipped, so no zero vector is normalized.
                wzhuhGO.transform.rotation = Quaternion.LookRotation(locomotive.velocity.normalized);
            }
        }

        if (factSpeed <= TrainController.Instance.maxSpeed)
        {
            if (factSpeed > speedForBeginWzhuh)
            {
                if (!wzhuhGO.activeSelf)
                {
                    wzhuhGO.SetActive(true);
                    // On first activation, rotation is reset and alpha starts at 0, so the effect
                    // fades in from transparent.
                    wzhuhGO.transform.localRotation = Quaternion.identity;
                    wzhuhRenderer.material.SetColor("_TintColor", new Color(
                          wzhuhRenderer.material.GetColor("_TintColor").r,
                          wzhuhRenderer.material.GetColor("_TintColor").g,
                          wzhuhRenderer.material.GetColor("_TintColor").b,
                          0
                        ));
                }

                // Simulation speed always follows TrainController speed, even during a crash when
                // factSpeed comes from the rigidbody.
                wzhuhMain.simulationSpeed = TrainController.Instance.speed;
                // For example, with the threshold at 28, maxSpeed 48 and pow 2, a factSpeed of 38
                // gives (10/20)² × 0.4 = 0.1 alpha.
                wzhuhRenderer.material.SetColor("_TintColor", new Color(
                    wzhuhRenderer.material.GetColor("_TintColor").r,
                    wzhuhRenderer.material.GetColor("_TintColor").g,
                    wzhuhRenderer.material.GetColor("_TintColor").b,
                    Mathf.Pow((factSpeed - speedForBeginWzhuh) / (TrainController.Instance.maxSpeed - speedForBeginWzhuh), pow) * maxAlphaOfParticles
                    ));
            }
            else
            {
                if (wzhuhGO.activeSelf)
                {
                    wzhuhGO.SetActive(false);
                }
            }
        }
        else
        {
            // Above maxSpeed, alpha is pinned to the maximum, but the object's active state is not
            // changed here.
            wzhuhRenderer.material.SetColor("_TintColor", new Color(
                   wzhuhRenderer.material.GetColor("_TintColor").r,
                   wzhuhRenderer.material.GetColor("_TintColor").g,
                   wzhuhRenderer.material.GetColor("_TintColor").b,
                   maxAlphaOfParticles
                   ));
        }
    }
}
