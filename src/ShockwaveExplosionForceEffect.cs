/*
 * Pushes nearby physics bodies outward from this object's position whenever explosionEffect is
 * called.
 */
using UnityEngine;

public class ShockwaveExplosionForceEffect : MonoBehaviour
{
    private float radius = 35f;
    private float power = 1000f;
    private float upwardsModifier = 3f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void explosionEffect()
    {
        Vector3 explosionPos = this.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, this.radius);
        foreach (Collider hit in colliders)
        {
            // Only a Rigidbody on the collider's own GameObject is found; colliders without one
            // are skipped.
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
            {
                rb.AddExplosionForce(this.power, explosionPos, this.radius, this.upwardsModifier);
            }
        }
    }
}
