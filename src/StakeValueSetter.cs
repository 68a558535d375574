/*
 * Runs in edit mode, so the inspector checkboxes act as one-shot buttons. The set flags copy this
 * object's position into the Stake component's unactivated or activated field, and the go-to flags
 * move the object to that position. Each flag clears itself after it acts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StakeValueSetter : MonoBehaviour
{
    [Header("Value Setting")]
    public bool setUnactivated;
    public bool setActivated;
    [Header("Go To Value")]
    public bool goToUnactivated;
    public bool goToActivated;
    Stake stakeComponent;

    void Start()
    {
        stakeComponent = GetComponent<Stake>();
    }

    
    void Update()
    {
        if(setUnactivated) 
        {
            stakeComponent.unactivated = transform.position;
            setUnactivated = false;
        }
        
        
        if(setActivated) 
        {
            stakeComponent.activated = transform.position;
            setActivated = false;
        }
        

        // The go-to checks run after the set checks, so ticking both in one frame moves the object
        // to the position just stored.
        if(goToUnactivated) 
        {
            transform.position = stakeComponent.unactivated;
            goToUnactivated = false;
        }
        
        
        if(goToActivated) 
        {
            transform.position = stakeComponent.activated;
            goToActivated = false;
        }

    }
}
