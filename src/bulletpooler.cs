/*
 * Keeps one pool of inactive bullet objects per bullet type, so firing reuses objects instead of
 * always creating new ones. Start fills the pools. getActiveBulletAtLocation takes and activates a
 * pooled bullet, or instantiates one when its pool is empty. deActivateBullet resets a bullet and
 * returns it to a pool. bulletListForType maps type numbers to pools for both paths, so type 6 and
 * any unknown number use the standard pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class bulletpooler : MonoBehaviour
{

    public GameObject prefabStandardBullet;
    public GameObject prefabBigBullet;
    public GameObject prefabMissle;
    public GameObject prefabCluster;
    public GameObject prefabClusterExplosive;
    public GameObject prefabZigZagBullet;
    public GameObject prefabStarShooterBullet;
    public GameObject prefabBarragMissle;

    /// <summary>
    /// Each list holds only deactivated bullets; a bullet is absent from its list while it is in
    /// play.
    /// </summary>
    List<GameObject> standardBullets = new List<GameObject>();
    List<GameObject> bigBullets = new List<GameObject>();
    List<GameObject> missleBullets = new List<GameObject>();
    List<GameObject> clusterBullets = new List<GameObject>();
    List<GameObject> clusterExplosives = new List<GameObject>();
    List<GameObject> zigZagBullets = new List<GameObject>();
    List<GameObject> starShooterBullets = new List<GameObject>();
    List<GameObject> barrageMissles = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        // Pre-warms 20 standard bullets and 2 of each other type, stamping type numbers 1 to 5 and
        // 7 to 9; there is no type 6 pool.
        for (int i = 0; i < 20; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabStandardBullet, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 1;
            standardBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabBigBullet, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 2;
            bigBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabMissle, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 3;
            missleBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabCluster, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 4;
            clusterBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabClusterExplosive, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 5;
            clusterExplosives.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabZigZagBullet, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 7;
            zigZagBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabStarShooterBullet, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 8;
            starShooterBullets.Add(bullet);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bullet = (GameObject)Instantiate(prefabBarragMissle, Vector3.zero, Quaternion.identity);
            bullet.SetActive(false);
            bullet.GetComponent<bulletbehaviour>().type = 9;
            barrageMissles.Add(bullet);
        }
    }


    public GameObject getActiveBulletAtLocation(Vector3 location, int type)
    {
        GameObject bulletToReturn;
        List<GameObject> bulletList = bulletListForType(type);
        // A pooled bullet keeps the type it already carries, which is not overwritten here; only a
        // newly created bullet is stamped with the requested type.
        if (bulletList.Count > 0)
        {
            bulletToReturn = bulletList[0];
            bulletList.Remove(bulletToReturn);
            bulletToReturn.SetActive(true);
            bulletToReturn.transform.position = location;
        }
        else
        {
            // When the pool is empty a new object is created, so the pools grow: every such bullet
            // joins a list once it is later deactivated.
            switch (type)
            {
                case 1:
                    bulletToReturn = (GameObject)Instantiate(prefabStandardBullet, location, Quaternion.identity);
                    break;
                case 2:
                    bulletToReturn = (GameObject)Instantiate(prefabBigBullet, location, Quaternion.identity);
                    break;
                case 3:
                    bulletToReturn = (GameObject)Instantiate(prefabMissle, location, Quaternion.identity);
                    break;
                case 4:
                    bulletToReturn = (GameObject)Instantiate(prefabCluster, location, Quaternion.identity);
                    break;
                case 5:
                    bulletToReturn = (GameObject)Instantiate(prefabClusterExplosive, location, Quaternion.identity);
                    break;
                case 7:
                    bulletToReturn = (GameObject)Instantiate(prefabZigZagBullet, location, Quaternion.identity);
                    break;
                case 8:
                    bulletToReturn = (GameObject)Instantiate(prefabStarShooterBullet, location, Quaternion.identity);
                    break;
                case 9:
                    bulletToReturn = (GameObject)Instantiate(prefabBarragMissle, location, Quaternion.identity);
                    break;
                default:
                    bulletToReturn = (GameObject)Instantiate(prefabStandardBullet, location, Quaternion.identity);
                    break;
            }
            // A new bullet gets the requested number even without a prefab of its own; for
            // example, type 6 gets the standard prefab but keeps the number 6.
            bulletToReturn.GetComponent<bulletbehaviour>().type = type;
        }
        return bulletToReturn;
    }

    public void deActivateBullet(GameObject bullet, int type)
    {
        // Motion and rotation are cleared so a reused bullet starts still and upright when it is
        // activated again.
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        bullet.GetComponent<Rigidbody2D>().angularVelocity = 0;
        bullet.transform.rotation = Quaternion.identity;
        // A stored type of 6 is turned back into 1, so that bullet is reused as a standard bullet.
        if (bullet.GetComponent<bulletbehaviour>().type == 6)
        {
            bullet.GetComponent<bulletbehaviour>().type = 1;
        }
        bullet.SetActive(false);
        // The list is chosen from the type argument, not the bullet's stored type; passing 6 puts
        // the bullet in the standard pool.
        List<GameObject> bulletList = bulletListForType(type);
        bulletList.Add(bullet);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Maps a type number to its pool; 6 and any number without a pool of its own fall back to the
    /// standard list.
    /// </summary>
    private List<GameObject> bulletListForType(int type)
    {
        switch (type)
        {
            case 1:
                return standardBullets;
            case 2:
                return bigBullets;
            case 3:
                return missleBullets;
            case 4:
                return clusterBullets;
            case 5:
                return clusterExplosives;
            case 7:
                return zigZagBullets;
            case 8:
                return starShooterBullets;
            case 9:
                return barrageMissles;
            default:
                return standardBullets;
        }
    }
}
