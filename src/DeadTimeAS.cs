using UnityEngine;

public class DeadTimeAS : MonoBehaviour
{
    // Start is called before the first frame update

    public float LifeTime = 3f;
    void Start()
    {
        // LifeTime is read only here, so later changes do nothing.
        Destroy(gameObject, LifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
