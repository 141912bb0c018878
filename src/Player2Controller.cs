using UnityEngine;

/// <summary>
/// The second character: once it can lift heavy stones, a Stone hands it one, which it then
/// holds above itself.
/// </summary>
public class Player2Controller : MonoBehaviour
{
    [SerializeField] bool canLiftHeavyStones;

    public static bool canLiftHeavy;

    static GameObject lightObject;

    void Start()
    {
        canLiftHeavy = canLiftHeavyStones;
    }

    void Update()
    {
        if (lightObject != null)
        {
            lightObject.transform.position = transform.position + new Vector3(0f, 2f, 0f);
        }
    }

    public static void SetLightObject(GameObject obj)
    {
        lightObject = obj;
    }
}
