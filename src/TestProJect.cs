using UnityEngine;

public class TestProJect : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnAnimatorMove()
    {
        // GetComponent runs on every root-motion callback. Movement is along z only, at "Runspeed"
        // units per second, because it is scaled by deltaTime.
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            Vector3 newPosition = transform.position;
            newPosition.z += animator.GetFloat("Runspeed") * Time.deltaTime;
            transform.position = newPosition;
        }

    }
    
}
