/*
 * Puts a set of obstacle rigidbodies back into a fixed starting state each time the object is
 * enabled, and keeps their mass and sound in step with enlarge, game-over and pause events.
 * Handlers added on enable are removed on disable, so reuse never stacks duplicate subscriptions.
 */
using UnityEngine;

public class Obstacles : Items
{
    [SerializeField] Rigidbody2D[] rigidbody;
    [SerializeField] Vector2[] initPosition;
    public AudioSource audioSource;

    public virtual void OnEnable()
    {
        GameControl.OnEnlarge += SetRigidBodyMass;
        GameControl.OnGameOver += OnGameOver;
        UIController.OnPauseActive += OnPauseActive;
        Reset();
    }

    public virtual void OnDisable()
    {
        GameControl.OnEnlarge -= SetRigidBodyMass;
        GameControl.OnGameOver -= OnGameOver;
        UIController.OnPauseActive -= OnPauseActive;
    }

    public override void SetRigidBodyMass(bool active)
    {
        base.SetRigidBodyMass(active);
        for (int i = 0; i < rigidbody.Length; i++)
        {
            // When active, every body becomes almost weightless; when inactive, only bodies still
            // on the Enemy layer go back to 200, so others keep the light mass.
            if (active)
            {
                rigidbody[i].mass = 0.005f;
            }
            else if (rigidbody[i].gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                rigidbody[i].mass = 200;
            }
        }
    }

    void Reset()
    {
        for (int i = 0; i < rigidbody.Length; i++)
        {
            rigidbody[i].transform.rotation = Quaternion.identity;
            rigidbody[i].mass = 200;
            rigidbody[i].gameObject.layer = LayerMask.NameToLayer("Enemy");
            // Both position axes are frozen, but rotation stays free.
            rigidbody[i].constraints |= RigidbodyConstraints2D.FreezePositionY;
            rigidbody[i].constraints |= RigidbodyConstraints2D.FreezePositionX;
            // initPosition may be shorter than rigidbody; bodies without an entry keep their
            // current position.
            if (i < initPosition.Length)
                rigidbody[i].gameObject.transform.localPosition = new Vector3(initPosition[i].x, initPosition[i].y);
        }
        if (PlayerData.SOUND && audioSource != null)
            audioSource.Play();
    }

    void OnGameOver()
    {
        if (audioSource != null)
            audioSource.Stop();
    }

    void OnPauseActive(bool isActive)
    {
        if (audioSource != null)
        {
            if (isActive)
                audioSource.Pause();
            else if (PlayerData.SOUND)
                audioSource.UnPause();
        }
    }
}
