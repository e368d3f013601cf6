/*
 * Shows brake sparks while extraBrake is on above a start speed, and their tint alpha grows with
 * speed. Awake caches each sparks object's renderer and hides the container. FixedUpdate shows the
 * container and sets the alpha; once braking stops or speed drops, it zeroes the alpha and hides
 * the container again.
 */
using UnityEngine;

public class TrainsBrakeSparks : MonoBehaviour {
    [SerializeField] public GameObject sparksContainer;
    [SerializeField] public GameObject[] sparksGOs;
    [SerializeField] public float maxSparksStartSpeed = 27.7778f;
    [SerializeField] public float alphaPow = 2f;

    ParticleSystemRenderer[] sparksRenderers;
    int i;

    void Awake() {
        sparksRenderers = new ParticleSystemRenderer[sparksGOs.Length];
        for (i = 0; i < sparksGOs.Length; i++) {
            sparksRenderers[i] = sparksGOs[i].GetComponent<ParticleSystemRenderer>();
        }
        sparksContainer.SetActive(false);
    }

    void FixedUpdate() {
        if (TrainController.Instance.extraBrake && TrainController.Instance.speed > maxSparksStartSpeed) {
            if (!sparksContainer.activeSelf) sparksContainer.SetActive(true);
            for (i = 0; i < sparksRenderers.Length; i++) {
                // Alpha is the speed's share of the range above the start speed, raised to the
                // power 1/alphaPow, while RGB keeps the material's values. With start 20, maxSpeed
                // 60, speed 30 and alphaPow 2, alpha is (10 / 40)^0.5 = 0.5.
                sparksRenderers[i].material.SetColor("_TintColor", new Color(sparksRenderers[i].material.GetColor("_TintColor").r, sparksRenderers[i].material.GetColor("_TintColor").g, sparksRenderers[i].material.GetColor("_TintColor").b, Mathf.Pow((TrainController.Instance.speed - maxSparksStartSpeed) / (TrainController.Instance.maxSpeed - maxSparksStartSpeed), 1f/alphaPow)));
            }
        } else if (sparksContainer.activeSelf) {
            for (i = 0; i < sparksRenderers.Length; i++) {
                // This runs once, on the first step after the spark condition ends, and it leaves
                // alpha at 0 when it hides the container.
                sparksRenderers[i].material.SetColor("_TintColor", new Color(sparksRenderers[i].material.GetColor("_TintColor").r, sparksRenderers[i].material.GetColor("_TintColor").g, sparksRenderers[i].material.GetColor("_TintColor").b, 0));
            }
            sparksContainer.SetActive(false);
        }
    }
}
