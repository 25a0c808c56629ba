/*
 * Keeps a leaf attached to its vine until ClearLeaf is called, then fades, grows and turns it over
 * m_RemoveDuration seconds before destroying it. SpawnLeaf places the leaf, gives it a random leaf
 * mesh and scale from the vine manager, and records the start and end scales that the removal
 * animation uses.
 */
using UnityEngine;

public class cVineLeaf : MonoBehaviour {

    bool m_Attached = false;
    public float m_RemoveDuration = 0.5f;
    float m_RemoveTime = 0;

    GameObject m_LeafObject;
    MeshRenderer m_MeshRenderer;

    Vector3 m_StartScale = Vector3.one;
    Vector3 m_EndScale = Vector3.one;

    // Called once per frame
    private void Update()
    {
        if ( !m_Attached )
        {
            m_RemoveTime -= Time.deltaTime;
            // t climbs from 0 toward 1 as the timer runs down; with duration 0.5 and 0.25 left, t
            // is 0.5, so alpha is 0.5 and scale is 1.25 times the start.
            float t = 1 - (m_RemoveTime / m_RemoveDuration);

            // Get material if set
            if (m_MeshRenderer == null)
                m_MeshRenderer = GetComponent<MeshRenderer>();

            if (m_MeshRenderer != null)
                m_MeshRenderer.material.SetColor("_Overall_Alpha", new Color(1, 1, 1, Mathf.Lerp(1, 0, t)));

            // Update scale
            transform.localScale = Vector3.Lerp(m_StartScale, m_EndScale, t);

            // update rotations
            Vector3 rot = transform.rotation.eulerAngles;
            // Euler angles are in degrees, so this turns the leaf about one degree per second.
            rot.z += Time.deltaTime;
            transform.rotation = Quaternion.Euler(rot);

            // If we are max, destroy
            if (m_RemoveTime <= 0)
                Destroy(gameObject);
        }
    }

    public void SpawnLeaf( Vector3 localPosition, Quaternion localRotation )
    {
        m_Attached = true;

        transform.localPosition = localPosition;
        transform.localRotation = localRotation;

        if( m_LeafObject != null )
            Destroy(m_LeafObject);

        // The integer Random.Range excludes its upper bound, so Count itself is never chosen.
        cVineManager.eVineLeaves leafType = (cVineManager.eVineLeaves)Random.Range(0, (int)cVineManager.eVineLeaves.Count);
        m_LeafObject = (GameObject)Instantiate(ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineLeafMesh(leafType));
        float scale = ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineLeafScale(leafType);

        m_LeafObject.transform.parent = transform;
        m_LeafObject.transform.localScale = Vector3.one;
        m_LeafObject.transform.localPosition = Vector3.zero;
        m_LeafObject.transform.localRotation = Quaternion.identity;

        // Set object scale
        transform.localScale = new Vector3(scale, scale, scale);

        m_StartScale = transform.localScale;
        m_EndScale = transform.localScale * 1.5f;
    }

    public void ClearLeaf()
    {
        m_Attached = false;
        // Calling this again restarts the fade from full.
        m_RemoveTime = m_RemoveDuration;
    }
}
