/*
 * Lets the first character carry a light stone and set it at its drop point, and lets the second
 * character hand a heavy stone to Player2Controller. Trigger contact sets each stone's near flags
 * and shows or hides the player's mark. Each frame the stone checks input against those flags and
 * the player's isHolding and possibleToPut flags, which all stones share. Pick-up and put-down run
 * as coroutines that stop the player, wait 0.667 s, move the stone, then restore speed 1.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stone : MonoBehaviour
{
    public bool isHeavy;
    [SerializeField] private PlayerController player;
    
    private bool isNear;
    private bool isNear2;


    /// <summary>
    /// Static, so every stone shares it; each Awake assigns it again.
    /// </summary>
    private static GameObject pickUpPosition;
    private bool isTaken;

    private void Awake()
    {
        pickUpPosition = GameObject.Find("PickUpItemPosition");
        
    }

    void Start()
    {
        isNear = false;
    }

    void Update()
    {
        PickUpS();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isNear = true;
            player.GetComponent<PlayerController>().SetMark();

        }
        if (other.gameObject.CompareTag("Player2") && isHeavy)
        {
            Debug.Log("Is near");
            isNear2 = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isNear = false;
            player.GetComponent<PlayerController>().HideMark();
        }
        if (other.gameObject.CompareTag("Player2") && isHeavy)
        {
            Debug.Log("NotNear");
            isNear2 = false;
        }
    }

    private void PickUpS()
    {
        if (Input.GetButtonDown("Interaction") && !isHeavy && isNear && !isTaken && !player.GetComponent<PlayerController>().isHolding) {
            isTaken = true;
            // Stays disabled while carried and is re-enabled at the end of PutDownC.
            GetComponent<BoxCollider>().enabled = false;
            
            PickUp();
        }
        else if (Input.GetButtonDown("Interaction") && isTaken && player.GetComponent<PlayerController>().isHolding 
                 && player.GetComponent<PlayerController>().possibleToPut) {
            // Detached at once, so the stone stops following the hold point before PutDownC places
            // it.
            transform.parent = null;
            isTaken = false;

            PutDown();
        }

        // isNear2 is only set for heavy stones, so only heavy stones reach this branch.
        if (Player2Controller.canLiftHeavy && Input.GetButtonDown("Interaction2") && isNear2 && !isTaken)
        {
            Debug.Log("Pesun");
            Player2Controller.SetLightObject(gameObject);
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

    private void PlaceStone()
    {
        transform.position = player.GetComponent<PlayerController>().stonePuter.transform.position;
    }
    
    
    IEnumerator PickUpC()
    {
        player.GetComponent<PlayerController>().isHolding = true;
        player.GetComponent<PlayerController>().speed = 0;
        player.GetComponent<PlayerController>().animator.SetBool("isHolding", true);
        gameObject.tag = "LightStone";
        
        yield return new WaitForSeconds(0.667f);
        // Set only after the wait, so pressing Interaction during the pick-up animation cannot
        // start a put-down.
        player.GetComponent<PlayerController>().possibleToPut = true;
        transform.position = pickUpPosition.transform.position;
        transform.parent = pickUpPosition.transform;
        player.GetComponent<PlayerController>().speed = 1.5f;
    }
    
    IEnumerator PutDownC()
    {
        player.GetComponent<PlayerController>().speed = 0;
        player.GetComponent<PlayerController>().animator.SetBool("isHolding", false);
        yield return new WaitForSeconds(0.667f);
        PlaceStone();
        // The tag is LightStone while carried and Fence once placed.
        gameObject.tag = "Fence";
        player.GetComponent<PlayerController>().possibleToPut = false;
        player.GetComponent<PlayerController>().speed = 1.5f;
        // Cleared last, so no other stone can be picked up during the put-down wait.
        player.GetComponent<PlayerController>().isHolding = false;
        GetComponent<BoxCollider>().enabled = true;

    }
}
