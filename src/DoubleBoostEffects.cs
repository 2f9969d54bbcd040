/*
 * Jitters a text transform randomly around its starting local position every frame, and pulses a
 * button's scale by sampling an animation curve over a repeating cycle of buttonPulseSpeed
 * seconds.
 */
using UnityEngine;

public class DoubleBoostEffects : MonoBehaviour
{
    [SerializeField] float TextShakeIntensity;
    [SerializeField] private Transform text;
    [SerializeField] AnimationCurve buttonScale;
    [SerializeField] private Transform button;
    [SerializeField] float buttonPulseSpeed;

    Vector3 initialPosition;
    float time;

    // Start is called before the first frame update
    void Start()
    {
        initialPosition = text.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 position = Random.insideUnitSphere * TextShakeIntensity;
        text.localPosition = initialPosition + position;

        time += Time.deltaTime;
        if (time >= buttonPulseSpeed)
        {
            time = 0f;
        }

        // Normalised phase from 0 up to 1; with buttonPulseSpeed 0.5 and time 0.25, the curve is
        // read at 0.5.
        float t = time / buttonPulseSpeed;
        button.localScale = Vector3.one * buttonScale.Evaluate(t);
    }
}
