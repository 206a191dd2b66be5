/*
 * Sits on the player. RestaurantID names the restaurant whose bounds hold the player's x, or 0
 * outside all of them. GuideUnlock starts the "Unlock" guide step once a locked place can be paid.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public int RestaurantID
    {
        get
        {
            foreach (var restaurant in FindObjectsOfType<Restaurant>())
            {
                if (restaurant.IsInRestaurant(transform.position.x))
                {
                    return restaurant.id;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Checks places 1 to the place count; true when the guide step was started.
    /// </summary>
    public bool GuideUnlock()
    {
        int money = FindObjectOfType<GameManager>().GetMoneyAmount();
        for (int id = 1; id <= Res.ConfigLoader.mPlaceAsset.properties.Length; id++)
        {
            if (!Singleton<EarnService>.Instance.IsPointUnlock(id) && money >= Singleton<EarnService>.Instance.GetPointCost(id))
            {
                GuideManager.Instance.RunGuideStep(new GuideModel() { id = "Unlock", isEnd = true });
                return true;
            }
        }
        return false;
    }
}
