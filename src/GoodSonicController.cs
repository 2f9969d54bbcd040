using UnityEngine;

/// <summary>
/// This component is empty and has no behaviour of its own.
/// </summary>
public class GoodSonicController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
