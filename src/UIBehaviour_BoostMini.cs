/*
 * A small boost icon tied to a flower. It destroys itself once the flower's remaining seconds
 * reach zero, or when clicked, after asking the flower's logic for a mini growth reduction. Parent
 * must be set before the first Update.
 */
using UnityEngine;

public class UIBehaviour_BoostMini : MonoBehaviour
{
	/* FIELDS */
	
	/* ACCESSORS */
	public UIBehaviour_Flower Parent { get; set; }
	
	/* METHODS */
	
	/* ROUTINES */
	void Start() {
		
	}
	
	void Update() {
        if (Parent.GetTotalSeconds() <= 0) {
            Destroy(gameObject);
        }
	}
	
	public void OnIconClicked() {
		Parent.Logic.DoReduceGrowthMini();
        Destroy(gameObject);
	}
}
