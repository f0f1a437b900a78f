using UnityEngine;

// Takes OilTank's rule: DoDamage() is true on the third hit.
public class Vehicle : OilTank { }
