/*
 * Lets the player carry a stone that is not marked heavy and set it on top of a heavy stone.
 * Update polls the Interaction button each frame, while the trigger callbacks keep flags for
 * whether the player, a heavy stone and a middle stone are inside this stone's trigger, and show
 * or hide the player's mark. Picking up freezes the player and plays the holding animation, then
 * after 0.667 seconds snaps the stone to the shared pick-up point and parents it there. Putting
 * down needs both a heavy and a middle stone nearby; it unparents, waits, then places the stone
 * height above the heavy stone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowmanTopStone : MonoBehaviour
{
    private bool heavyStoneIsNear;
    private bool middleStoneIsNear;
    private Transform heavyStoneTransform;

    private bool isNear;
    private bool isTaken;

    /// <summary>
    /// Static, so every instance shares the one object found in Awake.
    /// </summary>
    private static GameObject pickUpPosition;
    [SerializeField] private bool isHeavy;
    [SerializeField] private PlayerController player;

    /// <summary>
    /// Vertical offset from the heavy stone's position used by PlaceStone; a heavy stone at y = 1
    /// with height 2 puts this stone at y = 3.
    /// </summary>
    public float height;

    void Awake()
    {
        pickUpPosition = GameObject.Find("PickUpItemPosition");     
    }

    void Start()
    {
        heavyStoneIsNear = false;
        middleStoneIsNear = false;
        isNear = false;
    }

    void Update()
    {
        PickUpS();
    }

    private void PickUpS()
    {
        // Pick-up needs a light stone, the player inside this trigger, the stone not already
        // carried and the player's hands empty.
        if (Input.GetButtonDown("Interaction") && !isHeavy && isNear && !isTaken &&
            !player.GetComponent<PlayerController>().isHolding)
        {
            Debug.Log("ShowMeYOurAss");
            PickUp();
        }
        else if (Input.GetButtonDown("Interaction") && isTaken && player.GetComponent<PlayerController>().isHolding &&
                 heavyStoneIsNear && middleStoneIsNear)
        {
            Debug.Log("Into Put");
            // Unparenting at once stops the stone following the player during the put-down wait.
            transform.parent = null;
            isTaken = false;
            PutDown();
        }
    }

    private void PlaceStone()
    { 
        // heavyStoneTransform holds the last heavy stone whose trigger was entered; put-down only
        // starts while heavyStoneIsNear is true.
        transform.position = heavyStoneTransform.position + new Vector3(0f, height, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("DatBoi");
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.CompareTag("HeavyStone"))
        {
            Debug.Log("Heavy collided");
            heavyStoneIsNear = true;
            heavyStoneTransform = other.gameObject.transform;
            player.GetComponent<PlayerController>().SetMark();
        }
        else if (other.gameObject.CompareTag("Player"))
        {
            isNear = true;
            player.GetComponent<PlayerController>().SetMark();
        }
        else if (other.gameObject.CompareTag("MiddleStone"))
        {
            middleStoneIsNear = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "HeavyStone")
        {
            heavyStoneIsNear = false;
            player.GetComponent<PlayerController>().HideMark();
        }
        else if (other.gameObject.CompareTag("Player"))
        {
            isNear = false;
            player.GetComponent<PlayerController>().HideMark();
        }
        else if (other.gameObject.CompareTag("MiddleStone"))
        {
            middleStoneIsNear = false;
        }
    }

    public void PickUp()
    {
        StartCoroutine(PickUpC());
    }

    public void PutDown()
    {
        StartCoroutine(PutDownC());
    }

    private IEnumerator PickUpC()
    {
        // isHolding is set before the wait, so another press during the wait cannot start a second
        // pick-up; isTaken only after it, so that press cannot start a put-down either.
        player.GetComponent<PlayerController>().isHolding = true;
        player.GetComponent<PlayerController>().speed = 0f;
        player.GetComponent<PlayerController>().animator.SetBool("isHolding", true);

        yield return new WaitForSeconds(0.667f);
        isTaken = true;

        // Moving before parenting makes the stone sit exactly on the pick-up point, which it then
        // follows.
        transform.position = pickUpPosition.transform.position;
        transform.parent = pickUpPosition.transform;

        player.GetComponent<PlayerController>().speed = 1.5f;
    }

    private IEnumerator PutDownC()
    {
        player.GetComponent<PlayerController>().speed = 0f;

        player.GetComponent<PlayerController>().animator.SetBool("isHolding", false);

        // isHolding stays true until after the wait, so no new pick-up can start during the
        // put-down animation.
        yield return new WaitForSeconds(0.667f);

        PlaceStone();
        player.GetComponent<PlayerController>().speed = 1.5f;
        player.GetComponent<PlayerController>().isHolding = false;
    }
}
