/*
 * Passes the skill clip's animation event up to the parent Pet.
 */
using UnityEngine;

public class PetAnimEvent : MonoBehaviour {

    private Pet pet;
    private void Start () {
        enabled = false;
        // The parent must hold a Pet.
        pet = transform.parent.GetComponent<Pet>();
    }
   
    public void skillOver () {
        pet.animOver(Pet.petAnimState.Skill);
    }
}
