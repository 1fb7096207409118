using UnityEngine;

/// <summary>
/// The class is empty for now and plays nothing.
/// </summary>
public class MusicManager : MonoBehaviour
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
