using UnityEngine;

public class MoveWithSpring : MonoBehaviour {

    public Vector3 m_TargetPos;
    public NumericSpring3D m_Spring;

    // Use this for initialization
    void Start () {

        // Starting at the current position keeps the object still until m_TargetPos changes.
        m_TargetPos = transform.localPosition;
        m_Spring = new NumericSpring3D(m_TargetPos, 1, 1, 0.01f);
    }
	
	// Update is called once per frame
	void Update () {
        // Reapplied every frame so that changes to m_TargetPos take effect.
        m_Spring.SetTargetValue(m_TargetPos);
        transform.localPosition = m_Spring.DumpingUpdate(Time.deltaTime);
    }
}
