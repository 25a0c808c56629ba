/*
 * Each frame, pulls every live particle of the assigned system toward this object's position by
 * adding to its velocity.
 */
using UnityEngine;

public class cParticlePointGravity : MonoBehaviour
{
    /*****************************************************/
    /*                 [ members ]                          */
    /*****************************************************/
    public ParticleSystem m_ParticleSystem;
    public float m_GravityMultiplier;
    private ParticleSystem.Particle[] m_Particles;

    /*****************************************************/
    /*                 [ private ]                       */
    /*****************************************************/
    void Start()
    {

        // Sized to the system's maximum so GetParticles can copy every live particle.
        m_Particles = new ParticleSystem.Particle[m_ParticleSystem.maxParticles];
    }

    void Update()
    {
        int length = m_ParticleSystem.GetParticles(m_Particles);

        for (int i = 0; i < length; i++)
        {
            // The speed added per frame is m_GravityMultiplier times deltaTime times 10; for
            // example, a multiplier of 2 at 60 fps adds about 0.33. A particle exactly at the
            // centre gets a zero direction and no change.
            Vector3 dirToCoreOfEntity = (transform.position - m_Particles[i].position).normalized * m_GravityMultiplier* Time.deltaTime*10;
            
            m_Particles[i].velocity += dirToCoreOfEntity;
        }
        m_ParticleSystem.SetParticles(m_Particles, length);
    }

}
