/*
 * Reusable explosion effect that starts inactive, and on each enable moves to the target, marks
 * itself busy, plays its particles and schedules its own deactivation.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour
{
    [SerializeField] private float _particleDActivationTime;
    [SerializeField] private ParticleSystem _localParticleSystem;

    private Vector3 _targetPosition;
    public bool _particleAvailibility = true;

    /// <summary>
    /// Must be set before enabling, since OnEnable reads it.
    /// </summary>
    public Vector3 setTargetPosition { set { _targetPosition = value; } }


    private Vector3 _resetPosition { get { return Vector3.zero; } }

    private void Awake()
    {
        gameObject.SetActive(false);


    }

    private void OnEnable()
    {
        // Deactivates after _particleDActivationTime seconds.
        Invoke(nameof(dActivateMissle), _particleDActivationTime);
        transform.position = _targetPosition;
        _particleAvailibility = false;
        _localParticleSystem.Play(true);
    }


    public void dActivateMissle()
    {
        transform.localPosition = _resetPosition;
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        // Runs on every disable, so the effect becomes reusable.
        _particleAvailibility = true;
    }
}
