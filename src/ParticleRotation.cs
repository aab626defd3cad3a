using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleRotation : MonoBehaviour
{
    private ParticleSystem ps;
    // Start is called before the first frame update
    void Start()
    {
        // RequireComponent guarantees a ParticleSystem on this object.
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
