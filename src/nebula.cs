using UnityEngine;

//Attach this script as a component of the Nebula Prefab. These are the nebulas that appear in the background.
public class nebula : MonoBehaviour
{
    public bool dissapear = false;
    private float speed = 1.5f;

    // Use this for initialization
    void Start()
    {
        dissapear = false;
        speed = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // A disappearing nebula also speeds up from 1.5 to 10 units per second.
        if (dissapear)
        {
            speed = 10.0f;
        }

        // Scrolls left until x = -25. It then wraps to x = 25 unless dissapear is set, in which
        // case it is destroyed.
        if (this.transform.position.x > -25.0)
        {
            this.transform.position = new Vector3(this.transform.position.x - Time.deltaTime * speed, this.transform.position.y, this.transform.position.z);
        }
        else if (dissapear)
        {
            Destroy(this.gameObject);
        }
        else
        {
            this.transform.position = new Vector3(25.0f, this.transform.position.y, transform.position.z);
        }
    }
}
