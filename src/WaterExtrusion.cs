/*
 * Floats a creature in water using a trigger collider on a child of its body. Start resolves the
 * parent as a bot, an ally, or else the player singleton, and takes the parent's Rigidbody.
 * Entering a "water" trigger passes 0.5f to that creature's InWaterUpdate and starts a coroutine
 * that samples the surface height into yPos every 0.2 seconds. Leaving passes 1f and stops that
 * coroutine. While inside, OnTriggerStay pushes the body upward with a spring force that grows the
 * deeper it sits below yPos + floatHeight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterExtrusion : MonoBehaviour {

    Rigidbody rb;
    /// <summary>
    /// Height above the surface at which buoyancy drops to zero. It also sets how fast the force
    /// grows with depth.
    /// </summary>
    public float floatHeight = 1f;
    /// <summary>
    /// Multiplies vertical velocity to damp bobbing. Rising speed lowers the force, and sinking
    /// speed raises it.
    /// </summary>
    public float bounceDamp = 0.05f;
    /// <summary>
    /// Water surface height. It starts as this object's height on entry, and CheckWaterLevel then
    /// updates it.
    /// </summary>
    public float yPos;

    enum AnimalType
    {
        None,
        Player,
        Bot,
        Ally
    }

    AnimalType animType = AnimalType.None;

    Coroutine currentCoroutine;

    BotController botController;
    allyScript ally;
    PlayerController player;

    void Start () {

        // Lookup order matters. A parent with BotController counts as a bot even if it also has
        // allyScript, and the player is the fallback when neither is present. If all three fail,
        // animType stays None and the trigger handlers skip the InWaterUpdate calls.
        botController = transform.parent.GetComponent<BotController>();
        rb = transform.parent.GetComponent<Rigidbody>();

        if (botController != null)
        {
            animType = AnimalType.Bot;
        }
        else
        {
            ally = transform.parent.GetComponent<allyScript>();
            if (ally != null)
            {
                animType = AnimalType.Ally;
            }
            else
            {
                player = PlayerController.instance;
                if (player != null)
                {
                    animType = AnimalType.Player;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(0.5f);
                    break;
                case AnimalType.Bot:
                    botController.InWaterUpdate(0.5f);
                    break;
                case AnimalType.Ally:
                    ally.InWaterUpdate(0.5f);
                    break;
            }
            yPos = transform.position.y;
            // Stops the poller from an earlier entry so that only one coroutine updates yPos.
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            currentCoroutine = StartCoroutine(CheckWaterLevel());
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(1f);
                    break;
                case AnimalType.Bot:
                    botController.InWaterUpdate(1f);
                    break;
                case AnimalType.Ally:
                    ally.InWaterUpdate(1f);
                    break;
            }
            // Stopping the poller leaves yPos at its last sampled value.
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            // Example: with floatHeight 1 and the object 0.4 below yPos, the value is 1 - (-0.4) /
            // 1 = 1.4. At yPos + floatHeight or higher it is 0 or negative, and no force is
            // applied.
            float thisFloatHeight = 1f - (transform.position.y - yPos) / floatHeight;
            if(thisFloatHeight>0 && rb != null)
            {
                // Scaling by mass and negated gravity makes a value of 1 exactly cancel gravity.
                // For example, 1.4 with gravity -9.81, mass 2 and the body at rest pushes up by
                // about 27.5.
                Vector3 appliedBuoyancyForce = -Physics.gravity * (thisFloatHeight - rb.velocity.y * bounceDamp) * rb.mass;
                rb.AddForce(appliedBuoyancyForce);
            }
            else if(rb == null)
            {
                // Retries the parent Rigidbody lookup. Force starts on the first stay call after
                // the body is found.
                rb = transform.parent.GetComponent<Rigidbody>();
            }
        }
    }

    /// <summary>
    /// Runs until a new entry or an exit stops it; it never ends on its own.
    /// </summary>
    IEnumerator CheckWaterLevel()
    {
        do
        {
            RaycastHit raycast;
            // Casts from 2 units above, 3 units down, hitting only layer 4. On a miss, yPos keeps
            // the last surface height.
            if (Physics.Raycast(transform.position + Vector3.up * 2f, Vector3.down, out raycast, 3f, 1 << 4))
            {
                yPos = raycast.point.y;
            }
            yield return new WaitForSeconds(0.2f);
        }
        while (true);
    }
}
