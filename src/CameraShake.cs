using UnityEngine;


/// <summary>
/// Set shakeDuration above zero to shake; the camera jitters around the resting position and goes
/// back when time runs out.
/// </summary>
public class CameraShake : MonoBehaviour
{
    
    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;
    
    // How long the object should shake for.
    public float shakeDuration = 0f;
    
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    
    Vector3 originalPos;
    
    void Awake()
    {
            if (camTransform == null)
            {
            
            camTransform = GetComponent(typeof(Transform)) as Transform;
        
            }
    }
    
    void OnEnable()
    {
                // The resting position is taken on enable; moving the camera while enabled is
                // undone when a shake ends.
                originalPos = camTransform.localPosition;
    }
    
    void Update()
    {
                if (shakeDuration > 0)
            {
            // Offsets up to shakeAmount in any direction, z included.
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        
            // With decreaseFactor 2 a 1 s duration ends after 0.5 s.
            shakeDuration -= Time.deltaTime * decreaseFactor;
            }
        
            else
            {
                        shakeDuration = 0f;
                // Reset every frame while idle, so nothing else can move camTransform locally.
                camTransform.localPosition = originalPos;
            }
    }
}
