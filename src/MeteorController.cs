/*
 * Moves the object down at Speed each frame until y reaches zero, then deactivates its parent,
 * zeroes its trail and activates one inactive child from each of the crystal and explosion pools
 * at the impact point. The trail is restored once its original duration has counted down.
 */
using UnityEngine;

public class MeteorController : MonoBehaviour
{
    public Transform freeCrystals;
    public Transform freeExplose;
    public float Speed;
    public PlayerController player;

    TrailRenderer myTrail;
    float saveTimeTrail;
    float delayTime;

    // Start is called before the first frame update
    void Start()
    {
        myTrail = GetComponent<TrailRenderer>();
        // Keeps the inspector trail duration so it can be restored after being zeroed on impact.
        saveTimeTrail = myTrail.time;
        delayTime = saveTimeTrail;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.down * Time.deltaTime * Speed;

        if(transform.position.y <= 0)
        {
            transform.parent.gameObject.SetActive(false);
            // The trail stays at zero length until delayTime, reset here, counts down again in the
            // else branch.
            myTrail.time = 0;
            delayTime = saveTimeTrail;
            spawnCrystal();
            spawnExplose();
        }
        else
        {
            delayTime -= Time.deltaTime;
            if(delayTime <= 0)
            {
                myTrail.time = saveTimeTrail;
            }
        }
        
    }

    void spawnCrystal()
    {
        // Takes the first inactive child; if every child is active, nothing spawns.
        foreach (Transform child in freeCrystals)
        {
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);
                // The crystal keeps its own height and takes only the meteor's x and z.
                child.gameObject.transform.position = new Vector3(transform.position.x, child.gameObject.transform.position.y, transform.position.z);
                break;
            }
        }
    }

    void spawnExplose()
    {
        foreach (Transform child in freeExplose)
        {
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);
                child.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                break;
            }
        }
    }
}
