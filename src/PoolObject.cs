/*
 * Deactivates this object four seconds after each enable; disabling it sooner cancels that pending
 * call.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour {

    float lifetime = 4;

    private void OnEnable()
    {
        Invoke("Hide", lifetime);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
