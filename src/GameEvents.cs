/*
 * Static food-delivered event hub, where the last GameEvents to run Awake becomes current.
 */
using System;
using UnityEngine;

public class GameEvents : MonoBehaviour
{
    public static GameEvents current;
    private void Awake() {
        current = this;
    }

    public event Action onFoodDelivered;
    public void FoodDelivered() {
        if (onFoodDelivered != null) {
            onFoodDelivered();
        }
    }
}
