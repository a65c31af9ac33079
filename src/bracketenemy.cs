using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This behaviour does nothing at present.
/// </summary>
public class bracketenemy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
